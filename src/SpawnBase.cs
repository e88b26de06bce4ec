using UnityEngine;
using UnityEngine.Events;

public class SpawnBase : MonoBehaviour
{
    // Per-frame work of what is spawned, invoked from Update.
    public UnityEvent MyBaseUpdate = new UnityEvent();

    void Update()
    {
        MyBaseUpdate.Invoke();
    }
}
