/*
 * Lets the TSTrafficAI component drive an animated walker: Start registers OnAIUpdate to receive
 * steering and pedals, and UpdateSpeed to report the body's velocity z, and Update passes the
 * stored values to Locomotion each frame.
 */
using UnityEngine;

public class PedestrianController : MonoBehaviour
{
  protected Animator animator;
  float speed;
  public float direction;
  Locomotion locomotion;
  Rigidbody body;

  void   Start () {
  body=GetComponent<Rigidbody>();
  animator = GetComponent<Animator>();
  locomotion= new Locomotion(animator);
  TSTrafficAI _aiScript = GetComponent<TSTrafficAI>();
  _aiScript.OnUpdateAI = OnAIUpdate;
  _aiScript.UpdateCarSpeed = new TSTrafficAI.GetCarSpeedDelegate(UpdateSpeed);
  }

  void UpdateSpeed(out float carSpeed)
  {
    carSpeed=body.velocity.z;
  }

  void OnAIUpdate (float steering, float brake, float throttle, bool isUpSideDown)
  {
    // Net pedal becomes walk speed, e.g. throttle 0.8 and brake 0.3 give 0.5; more brake than
    // throttle gives 0.
    speed = Mathf.Clamp01(throttle- brake);
    direction = steering;
  }

  void Update ()
  {
    if (animator)
    {
      if(body.constraints!=(RigidbodyConstraints.FreezeRotationX|RigidbodyConstraints.FreezeRotationY|RigidbodyConstraints.FreezeRotationZ))
      {
        body.constraints=RigidbodyConstraints.FreezeRotationX|
        RigidbodyConstraints.FreezeRotationY|RigidbodyConstraints.FreezeRotationZ;
      }
          // Steering is scaled to a turn angle, e.g. 0.5 gives 22.5.
          locomotion.Do(speed,45*direction);
    }
  }
}
