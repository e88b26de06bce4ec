using UnityEngine;

// On the camera, under the rig that follows the player.
public class CameraShake : MonoBehaviour
{
    public float[] PresetStrength = { 0.3f, 0.6f };
    public float Duration = 0.2f;

    public void Shake(int preset)
    {
        float strength = PresetStrength[preset];
        transform.localPosition = new Vector3(strength, strength, 0);
        StartCoroutine(GameCenter.instance.延迟执行(Duration, () => transform.localPosition = Vector3.zero));
    }
}
