using System.Collections;
using UnityEngine;

// On the camera, under the rig that follows the player.
public class CameraShake : MonoBehaviour
{
    public float[] PresetStrength = { 0.3f, 0.6f };
    public float Duration = 0.2f;

    public void Shake(int preset)
    {
        StartCoroutine(Jolt(PresetStrength[preset]));
    }

    IEnumerator Jolt(float strength)
    {
        transform.localPosition = new Vector3(strength, strength, 0);
        yield return new WaitForSeconds(Duration);
        transform.localPosition = Vector3.zero;
    }
}
