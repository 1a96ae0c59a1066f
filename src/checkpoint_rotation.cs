/*
 * Spins the object about its local z axis at 20 degrees per second, independent of frame rate.
 */
using UnityEngine;

public class checkpoint_rotation : MonoBehaviour
{
  void Start()
  {
  }

  void Update()
  {
    transform.Rotate(0, 0, Time.deltaTime * 20);
   }
}
