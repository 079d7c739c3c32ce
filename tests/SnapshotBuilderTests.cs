/*
 * xUnit tests of SnapshotBuilder's offset, summary and frame reports, covering rounding, screen
 * rectangles, clipping, collider precedence, missing components, and null or repeated entities.
 * Each test builds its records on fresh GameObjects, and the helpers flatten the nested report
 * dictionaries into comparable strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// A 1000x1000 screen with 100 pixels a world unit: world (x, y) is screen (500 + 100x, 500 + 100y).
public class SnapshotBuilderTests {
    /// <summary>
    /// xUnit creates a new instance for each test, so this resets the shared statics before every
    /// test, including values Program may have set.
    /// </summary>
    public SnapshotBuilderTests() {
        Screen.width = 1000;
        Screen.height = 1000;
        Camera.main = new GameObject().AddComponent<Camera>();
        Camera.main.orthographicSize = 5f;
    }

    private static SceneRecord Track(string id) {
        SceneRecord record = new GameObject().AddComponent<SceneRecord>();
        record.Id = id;
        return record;
    }

    /// <summary>
    /// A 2x2 square centred on (x, 0); on this screen it spans screen x from 500 + 100(x - 1) to
    /// 500 + 100(x + 1) and y from 400 to 600.
    /// </summary>
    private static Bounds Square(float x) {
        return new Bounds(new Vector3(x, 0f, 0f), new Vector3(2f, 2f, 0f));
    }

    /// <summary>
    /// Uses the record as both hit entity and only entity, then takes its entry by Id; a value of
    /// another type makes the casts throw.
    /// </summary>
    private static Dictionary<string, object> Entity(SceneRecord record) {
        Dictionary<string, object> summary = SnapshotBuilder.BuildSummary(record, new List<SceneRecord> { record });
        return (Dictionary<string, object>)((Dictionary<string, object>)summary["entities"])[record.Id];
    }

    /// <summary>
    /// Joins pairs in enumeration order, so each expected string pins the key order as well as the
    /// values.
    /// </summary>
    private static string Text(object dictionary) {
        return string.Join(",", ((Dictionary<string, string>)dictionary).Select(p => p.Key + "=" + p.Value));
    }

    [Fact]
    public void OffsetDataRoundsTheTargetAndSubtractsTheOriginDepth() {
        PositionPair origin = new PositionPair { ScreenPosition = new Vector3(1f, 2f, 0f), Depth = 2f };
        PositionPair target = new PositionPair { ScreenPosition = new Vector3(10.6f, 20.4f, 0f), Depth = 5f };
        // The target's 10.6 rounds to 11 and 20.4 to 20, and z is the depth difference 5 - 2 = 3;
        // the origin's screen position does not appear.
        Assert.Equal("x=11,y=20,z=3", Text(SnapshotBuilder.BuildOffsetData(origin, target)));
    }

    [Fact]
    public void SummaryReportsInfoAndEachEntity() {
        SceneRecord box = Track("box");
        box.Value = 7;
        box.gameObject.AddComponent<Collider>().bounds = Square(0f);
        box.gameObject.AddComponent<Renderer>().material.color.a = 0.5f;
        Dictionary<string, object> summary = SnapshotBuilder.BuildSummary(box, new List<SceneRecord> { box });
        Assert.Equal("type=hit,value=7", Text(summary["info"]));
        Dictionary<string, object> entity = Entity(box);
        // Square(0) spans screen 400..600 on both axes, so the expected x is the left edge 400, y
        // the top edge 600, and both sizes 200.
        Assert.Equal("x=400,y=600,width=200,height=200,to=projectingPosition", Text(entity["bounds"]));
        Assert.Equal("x=0,y=0,width=200,height=200,to=visibleArea", Text(entity["visibleBounds"]));
        // Flags and alpha come back as strings, with bool.ToString's capitalised "False".
        Assert.Equal(new object[] { "False", "False", "0.5" }, new[] { entity["isTrigger"], entity["inEditor"], entity["alphaRatio"] });
    }

    [Fact]
    public void FrameReportAddsTheHitEntityToTheSummary() {
        SceneRecord box = Track("box");
        PositionPair from = new PositionPair { ScreenPosition = new Vector3(1.2f, 2.7f, 0f) };
        PositionPair to = new PositionPair { ScreenPosition = new Vector3(30.6f, 40.4f, 0f) };
        Dictionary<string, object> report = SnapshotBuilder.BuildFrameReport(box, new List<SceneRecord> { box }, from, to);
        // The frame report is expected to keep the summary's keys in order and append hitEntity.
        Assert.Equal(new[] { "info", "entities", "hitEntity" }, report.Keys);
        Dictionary<string, object> hit = (Dictionary<string, object>)report["hitEntity"];
        Assert.Equal("box", hit["hitEntityId"]);
        // 1.2 and 2.7 round to 1 and 3, and 30.6 and 40.4 to 31 and 40; Depth is left at 0 here.
        Assert.Equal("fromX=1,fromY=3,toX=31,toY=40,to=projectingPosition", Text(hit["projectingPosition"]));
    }

    [Fact]
    public void WithoutColliderOrRendererTheRectanglesAreZeroAndAlphaIsMinusOne() {
        Dictionary<string, object> entity = Entity(Track("bare"));
        Assert.Equal("x=0,y=0,width=0,height=0,to=none", Text(entity["bounds"]));
        Assert.Equal("x=0,y=0,width=0,height=0,to=none", Text(entity["visibleBounds"]));
        Assert.Equal("-1", entity["alphaRatio"]);
    }

    [Fact]
    public void The3DColliderWinsOverThe2DOneForBoundsAndTrigger() {
        SceneRecord flat = Track("flat");
        Collider2D flatCollider = flat.gameObject.AddComponent<Collider2D>();
        flatCollider.bounds = Square(1f);
        flatCollider.isTrigger = true;
        // Square(1) spans screen x 500..700 and y 400..600, giving x=500, y=600, and the 2D
        // trigger flag shows through.
        Assert.Equal("x=500,y=600,width=200,height=200,to=projectingPosition", Text(Entity(flat)["bounds"]));
        Assert.Equal("True", Entity(flat)["isTrigger"]);
        flat.gameObject.AddComponent<Collider>().bounds = Square(0f);
        // Once a 3D Collider exists, its bounds and its default false trigger replace the 2D
        // collider's, though that one is still a trigger.
        Assert.Equal("x=400,y=600,width=200,height=200,to=projectingPosition", Text(Entity(flat)["bounds"]));
        Assert.Equal("False", Entity(flat)["isTrigger"]);
    }

    [Fact]
    public void VisibleSizeIsClippedToTheScreenAndZeroOffIt() {
        SceneRecord edge = Track("edge");
        edge.gameObject.AddComponent<Collider>().bounds = Square(-5f);
        // Square(-5) spans screen x -100..100, so clipping to the screen leaves width 100, while
        // the height of 200 fits whole.
        Assert.Equal("x=0,y=0,width=100,height=200,to=visibleArea", Text(Entity(edge)["visibleBounds"]));
        SceneRecord gone = Track("gone");
        gone.gameObject.AddComponent<Collider>().bounds = Square(-10f);
        // Square(-10) spans screen x -600..-400, wholly off screen, so both sizes are expected to
        // be 0.
        Assert.Equal("x=0,y=0,width=0,height=0,to=visibleArea", Text(Entity(gone)["visibleBounds"]));
    }

    [Fact]
    public void EntitiesSkipNullRecordsAndRejectARepeatedId() {
        SceneRecord box = Track("box");
        Dictionary<string, object> summary = SnapshotBuilder.BuildSummary(box, new List<SceneRecord> { null, box });
        Assert.Equal(new[] { "box" }, ((Dictionary<string, object>)summary["entities"]).Keys);
        // Two distinct records sharing the Id "box" are expected to throw ArgumentException rather
        // than overwrite one another.
        Assert.Throws<ArgumentException>(() => SnapshotBuilder.BuildSummary(box, new List<SceneRecord> { box, Track("box") }));
    }
}
