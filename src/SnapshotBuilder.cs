/*
 * Turns scene records into nested string-keyed dictionaries for a report, with numbers written as
 * strings and screen coordinates rounded by ScreenHelper.Round. BuildFrameReport builds a summary
 * through BuildSummary and then adds the hit entity's from/to projection to it. BuildSummary adds
 * hit info and an entity map, and that map holds BuildEntityData output for each non-null record.
 * BuildEntityData gives each object a collider box in screen space and a size clipped to the
 * screen, both projected with ScreenHelper.GetCamera.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using UnityEngine;

internal static class SnapshotBuilder {
    /// <summary>
    /// x and y come only from the target's rounded screen position, while z is the unrounded depth
    /// difference: an origin depth of 2.5 and a target depth of 4 give "1.5".
    /// </summary>
    public static Dictionary<string, string> BuildOffsetData(PositionPair origin, PositionPair target) {
        return new Dictionary<string, string> {
            { "x", ScreenHelper.Round(target.ScreenPosition.x).ToString() },
            { "y", ScreenHelper.Round(target.ScreenPosition.y).ToString() },
            { "z", (target.Depth - origin.Depth).ToString() }
        };
    }

    public static Dictionary<string, object> BuildFrameReport(SceneRecord record, List<SceneRecord> records, PositionPair fromPosition, PositionPair toPosition) {
        Dictionary<string, object> hitEntity = new Dictionary<string, object>();
        hitEntity.Add("hitEntityId", record.Id);
        Dictionary<string, string> projecting = new Dictionary<string, string>();
        projecting.Add("fromX", ScreenHelper.Round(fromPosition.ScreenPosition.x).ToString());
        projecting.Add("fromY", ScreenHelper.Round(fromPosition.ScreenPosition.y).ToString());
        projecting.Add("toX", ScreenHelper.Round(toPosition.ScreenPosition.x).ToString());
        projecting.Add("toY", ScreenHelper.Round(toPosition.ScreenPosition.y).ToString());
        projecting.Add("to", "projectingPosition");
        hitEntity.Add("projectingPosition", projecting);
        // The summary is built before hitEntity is added to it, so the returned dictionary has the
        // keys info, entities and hitEntity.
        Dictionary<string, object> summary = BuildSummary(record, records);
        summary.Add("hitEntity", hitEntity);
        return summary;
    }

    public static Dictionary<string, object> BuildSummary(SceneRecord record, List<SceneRecord> records) {
        Dictionary<string, object> summary = new Dictionary<string, object>();
        Dictionary<string, string> info = new Dictionary<string, string>();
        info.Add("type", "hit");
        info.Add("value", record.Value.ToString());
        summary.Add("info", info);
        summary.Add("entities", BuildEntityMap(records));
        return summary;
    }

    /// <summary>
    /// Null records are skipped. Dictionary.Add throws ArgumentException when two records share an
    /// Id, so the Ids in the list must be unique.
    /// </summary>
    private static Dictionary<string, object> BuildEntityMap(List<SceneRecord> records) {
        Dictionary<string, object> entities = new Dictionary<string, object>();
        foreach (SceneRecord record in records) {
            if (record == null) {
                continue;
            }
            entities.Add(record.Id, BuildEntityData(record));
        }
        return entities;
    }

    private static Dictionary<string, object> BuildEntityData(SceneRecord record) {
        Dictionary<string, object> entity = new Dictionary<string, object>();
        GameObject target = record.gameObject;
        entity.Add("bounds", GetScreenBounds(target));
        entity.Add("visibleBounds", GetVisibleBounds(target));
        EntityFlags flags = record.GetFlags();
        entity.Add("isTrigger", flags.IsTrigger.ToString());
        entity.Add("inEditor", flags.InEditor.ToString());
        // -1 is reported for objects without a Renderer, since a real alpha lies in the range 0 to
        // 1.
        float alpha = -1f;
        if (target.GetComponent<Renderer>() != null) {
            alpha = target.GetComponent<Renderer>().material.color.a;
        }
        entity.Add("alphaRatio", alpha.ToString());
        return entity;
    }

    private static Dictionary<string, string> GetScreenBounds(GameObject target) {
        Dictionary<string, string> bounds = new Dictionary<string, string>();
        bool noCollider = target.GetComponent<Collider>() == null;
        // An object with neither a 3D nor a 2D collider gets an all-zero box tagged "none". When
        // both colliders are present, noCollider is false and the 3D Collider's bounds are used.
        if (noCollider && target.GetComponent<Collider2D>() == null) {
            bounds.Add("x", "0");
            bounds.Add("y", "0");
            bounds.Add("width", "0");
            bounds.Add("height", "0");
            bounds.Add("to", "none");
            return bounds;
        }
        Vector3 max = noCollider
            ? target.GetComponent<Collider2D>().bounds.max
            : target.GetComponent<Collider>().bounds.max;
        Vector3 min = noCollider
            ? target.GetComponent<Collider2D>().bounds.min
            : target.GetComponent<Collider>().bounds.min;
        Vector3 screenMin = ScreenHelper.GetCamera().WorldToScreenPoint(min);
        Vector3 screenMax = ScreenHelper.GetCamera().WorldToScreenPoint(max);
        float height = screenMax.y - screenMin.y;
        float width = screenMax.x - screenMin.x;
        bounds.Add("x", ScreenHelper.Round(screenMin.x).ToString());
        // Unity screen y grows upward, so screenMin.y + height equals screenMax.y, the top edge.
        // If the box projects from y 100 to y 160, height is 60 and y is "160".
        bounds.Add("y", ScreenHelper.Round(screenMin.y + height).ToString());
        bounds.Add("width", ScreenHelper.Round(width).ToString());
        bounds.Add("height", ScreenHelper.Round(height).ToString());
        bounds.Add("to", "projectingPosition");
        return bounds;
    }

    /// <summary>
    /// Unlike GetScreenBounds, this method reports only the part of the projected box that lies
    /// inside the screen, so x and y are always "0".
    /// </summary>
    private static Dictionary<string, string> GetVisibleBounds(GameObject target) {
        Camera camera = ScreenHelper.GetCamera();
        Dictionary<string, string> bounds = new Dictionary<string, string>();
        bool noCollider = target.GetComponent<Collider>() == null;
        if (noCollider && target.GetComponent<Collider2D>() == null) {
            bounds.Add("x", "0");
            bounds.Add("y", "0");
            bounds.Add("width", "0");
            bounds.Add("height", "0");
            bounds.Add("to", "none");
            return bounds;
        }
        Vector3 max = noCollider
            ? target.GetComponent<Collider2D>().bounds.max
            : target.GetComponent<Collider>().bounds.max;
        Vector3 min = noCollider
            ? target.GetComponent<Collider2D>().bounds.min
            : target.GetComponent<Collider>().bounds.min;
        Vector3 screenMin = camera.WorldToScreenPoint(min);
        Vector3 screenMax = camera.WorldToScreenPoint(max);
        // Each edge is clamped to the screen range. With screenMin.x -20 and screenMax.x 50 on an
        // 800-pixel-wide screen, the visible width is 50 - 0 = 50.
        float visibleWidth = Math.Min(Screen.width, screenMax.x) - Math.Max(0f, screenMin.x);
        float visibleHeight = Math.Min(Screen.height, screenMax.y) - Math.Max(0f, screenMin.y);
        // A box with no positive overlap on either axis has both dimensions set to zero, so a
        // width is never reported without a height.
        if (visibleWidth <= 0f || !(visibleHeight > 0f)) {
            visibleWidth = 0f;
            visibleHeight = 0f;
        }
        bounds.Add("x", "0");
        bounds.Add("y", "0");
        bounds.Add("width", ScreenHelper.Round(visibleWidth).ToString());
        bounds.Add("height", ScreenHelper.Round(visibleHeight).ToString());
        bounds.Add("to", "visibleArea");
        return bounds;
    }
}
