using UnityEngine;

public partial class Daifu
{
    // The tag of the ground under the feet.
    string FootTag
    {
        get
        {
            RaycastHit2D hit = MyTools.CreateOffsetRaycast2D(transform.position, new Vector2(0, 0.1f), Vector2.down, 0.5f, 1 << 3);
            return hit ? hit.collider.gameObject.tag : "";
        }
    }

    void Click_Input()
    {
        MyPlayerInput.Daifu.Rush.started += OnRushStarted;
        MyPlayerInput.Daifu.Rush.canceled += OnRushCanceled;
        MyPlayerInput.Daifu.Jump.started += OnJumpStarted;
        MyPlayerInput.Daifu.Jump.canceled += OnJumpCanceled;
        MyPlayerInput.Daifu.Reload.started += OnReloadStarted;
        MyPlayerInput.Daifu.Melee.started += OnMeleeStarted;
        MyPlayerInput.Daifu.Melee.canceled += OnMeleeCanceled;
    }
}
