/*
 * Drives SnapshotBuilder end to end: it sets the static screen size and main camera, registers
 * three SceneRecord entities, projects two world points and prints the three reports as indented
 * JSON. The statics must be set before Position runs, because the projection reads them.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

// The engine's part: a 1080x1920 screen, the main camera and three tracked entities.
Screen.width = 1080;
Screen.height = 1920;
Camera.main = new GameObject().AddComponent<Camera>();
// A 1920-pixel height with orthographic size 5 gives 1920 / 10 = 192 pixels per world unit.
Camera.main.orthographicSize = 5f;

SceneRecord box = Track("box", 3);
box.gameObject.AddComponent<Collider>().bounds = new Bounds(new Vector3(0f, 1f, 4f), new Vector3(2f, 2f, 2f));
box.gameObject.AddComponent<Renderer>().material.color.a = 0.5f;
SceneRecord edge = Track("edge", 1);
Collider2D edgeCollider = edge.gameObject.AddComponent<Collider2D>();
edgeCollider.bounds = new Bounds(new Vector3(-3f, -2f, 0f), new Vector3(2f, 1f, 0f));
edgeCollider.isTrigger = true;
SceneRecord marker = Track("marker", 0);
List<SceneRecord> records = new List<SceneRecord> { box, edge, marker };

// (-3, -2, 0) becomes screen (540 - 576, 960 - 384) = (-36, 576) with depth 0, left of the screen;
// (0, 1, 4) becomes (540, 1152) with depth 4.
PositionPair from = Position(new Vector3(-3f, -2f, 0f));
PositionPair to = Position(new Vector3(0f, 1f, 4f));
Print(SnapshotBuilder.BuildOffsetData(from, to));
Print(SnapshotBuilder.BuildSummary(box, records));
Print(SnapshotBuilder.BuildFrameReport(box, records, from, to));

static SceneRecord Track(string id, int value) {
    SceneRecord record = new GameObject().AddComponent<SceneRecord>();
    record.Id = id;
    record.Value = value;
    return record;
}

static PositionPair Position(Vector3 world) {
    Vector3 screen = Camera.main.WorldToScreenPoint(world);
    return new PositionPair { ScreenPosition = screen, Depth = screen.z };
}

static void Print(object report) {
    Console.WriteLine(JsonSerializer.Serialize(report, new JsonSerializerOptions { WriteIndented = true }));
}
