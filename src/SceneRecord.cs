using UnityEngine;

internal class SceneRecord : MonoBehaviour {
    public string Id;
    public int Value;

    public EntityFlags GetFlags() {
        // As for the bounds, the 3D Collider wins over the Collider2D.
        Collider collider = GetComponent<Collider>();
        Collider2D collider2D = GetComponent<Collider2D>();
        return new EntityFlags {
            IsTrigger = collider != null ? collider.isTrigger : collider2D != null && collider2D.isTrigger,
            InEditor = Application.isEditor
        };
    }
}
