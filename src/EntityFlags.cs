/// <summary>
/// Holds a collider's trigger state and Application.isEditor, as filled by SceneRecord.GetFlags.
/// </summary>
internal class EntityFlags {
    public bool IsTrigger { get; set; }
    public bool InEditor { get; set; }
}
