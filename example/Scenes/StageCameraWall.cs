using UnityEngine;

namespace Example
{
    /// <summary>
    /// Stands in for the project's layer collision matrix, which the stand-in engine lacks: a camera
    /// wall stops players only, so enemies, props and triggers ahead of the camera pass through it.
    /// A player already beyond the wall (put there, or left behind by a jump of the camera) is let
    /// through until the wall has passed it, so the moving wall never shoves a player along.
    /// </summary>
    public class StageCameraWall : MonoBehaviour
    {
        private void FixedUpdate()
        {
            Collider wall = GetComponent<Collider>();
            float outward = transform.localPosition.x < 0f ? -1f : 1f;
            int playerLayer = LayerMask.NameToLayer("Player");
            foreach (Collider other in FindObjectsOfType<Collider>())
            {
                bool beyond = (other.bounds.center.x - wall.bounds.center.x) * outward > 0f;
                Physics.IgnoreCollision(wall, other, other.gameObject.layer != playerLayer || beyond);
            }
        }
    }
}
