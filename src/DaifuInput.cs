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
        MyPlayerInput.Daifu.Rush.started += ff;
        MyPlayerInput.Daifu.Rush.canceled += fg;
        MyPlayerInput.Daifu.Jump.started += fh;
        MyPlayerInput.Daifu.Jump.canceled += fi;
        MyPlayerInput.Daifu.Reload.started += fj;
        MyPlayerInput.Daifu.Melee.started += fk;
        MyPlayerInput.Daifu.Melee.canceled += fl;
    }
}
