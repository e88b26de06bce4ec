/*
 * Drives a side-scrolling player character from an input-actions asset plus right-side touch
 * swipes, and draws an in-game cheat panel. Awake loads saved gun stats and weapon, subscribes to
 * health events, enables input, and registers MyUpdate followed by HoldPress_Input on
 * MyBaseUpdate. Each tick MyUpdate eases horizontal input, moves with wall probes, picks facing
 * from the aim point, detects falling, rotates the body bone, probes for ground and records
 * velocity and ground histories. Input callbacks start jumps, rushes, reloads and melee swings,
 * and public hooks such as RushMove, BodyAttack and ShootBullet carry them out. The string
 * JudgeState, the jump count isjump and the eased input_horizontal are shared by nearly every
 * step.
 */
using System;
using System.Collections.Generic;
using Animancer;
using UnityEngine;
using UnityEngine.InputSystem; //新版输入系统
using DarkTonic.MasterAudio;

public partial class Daifu : SpawnBase
{
    /// <summary>
    /// When true, ReadPlayerData neither loads saved stats nor applies the infinite-mode starting
    /// values, so the gun keeps whatever values it already has.
    /// </summary>
    public bool Debug_MODE = false; //开发者模式，在该模式中，能力会保持开发者模式的数据，否则则会不断变化
    /// <summary>
    /// Immediate-mode cheat panel redrawn on every GUI event; rows sit at y = row * 40 + 10 inside
    /// a 400x240 box at x = 160, and each button edits a field directly, so the change is seen the
    /// next time that field is read.
    /// </summary>
    void OnGUI()
    {
        GUI.Box(new Rect(160, 10, 400, 240), "作弊菜单");
        // Labels are built from the flags before any button is handled, so a toggle shows its new
        // state only on the next GUI pass.
        string ammostr = "无限子弹[关]";
        string godstr = "上帝模式[关]";
        if (HandGun.GetIsInfinityAmmo())
        {
            ammostr = "无限子弹[开]";
        }
        if (myhealth.God)
        {
            godstr = "上帝模式[开]";
        }

        // Fire-interval row: the left button subtracts 0.1 and floors at 0, the middle resets to
        // 0.1, and the right adds 0.1; AttackCD reaches gameplay only as the animator float
        // written while fire is held.
        if (GUI.Button(new Rect(160, (0 + 1) * 40 + 10, 60, 40), "<-"))
        {
            AttackCD -= 0.1f;
            if (AttackCD < 0)
            {
                AttackCD = 0;
            }
        }
        if (GUI.Button(new Rect(160 + 60, (0 + 1) * 40 + 10, 180, 40), "射速:" + AttackCD))
        {
            AttackCD = 0.1f;
        }
        if (GUI.Button(new Rect(160 + 60 + 180, (0 + 1) * 40 + 10, 60, 40), "->"))
        {
            if (AttackCD < float.MaxValue)
            {
                AttackCD += 0.1f;
            }
        }
        if (GUI.Button(new Rect(160 + 60 + 180 + 60, (0 + 1) * 40 + 10, 100, 40), "MAX"))
        {
            AttackCD = 1e10f;
        }

        // Ammo row, with button widths (420 - 20) / 4 = 100 and twice that for the middle; the
        // decrement is read back and clamped to 0, and the middle button resets the count to 8.
        if (GUI.Button(new Rect(160, (0 + 2) * 40 + 10, (420 - 20) / 4, 40), "<-"))
        {
            HandGun.SetAmmoCount(HandGun.GetAmmoCount() - 1);
            if (HandGun.GetAmmoCount() < 0)
            {
                HandGun.SetAmmoCount(0);
            }
        }
        if (GUI.Button(new Rect(160 + (420 - 20) / 4, (0 + 2) * 40 + 10, (420 - 20) * 2 / 4, 40), "射子弹数:" + HandGun.GetAmmoCount()))
        {
            HandGun.SetAmmoCount(8);
        }
        if (GUI.Button(new Rect(160 + (420 - 20) * 3 / 4, (0 + 2) * 40 + 10, (420 - 20) / 4, 40), "->"))
        {
            if (HandGun.GetAmmoCount() <= int.MaxValue)
            {
                HandGun.SetAmmoCount(HandGun.GetAmmoCount() + 1);
            }
        }
        // Toggles the gun's infinite-ammo flag and the health God flag in place.
        if (GUI.Button(new Rect(160, (0 + 3) * 40 + 10, (420 - 20) / 2, 40), ammostr))
        {
            HandGun.SetIsInfinityAmmo(!HandGun.GetIsInfinityAmmo());
        }
        if (GUI.Button(new Rect(160 + (420 - 20) / 2, (0 + 3) * 40 + 10, (420 - 20) / 2, 40), godstr))
        {
            myhealth.God = !myhealth.God;
        }
        string weaponstr = "";
        // Only WeaponID 2 is labelled RPG; any other ID, including 1, shows as the shotgun.
        switch (WeaponID)
        {
            case 2: weaponstr = "RPG"; break;
            default: weaponstr = "霰弹枪"; break;
        }
        // A bullet type of RPG gets its own label; every other type falls back to the scatter-shot
        // name.
        BulletType nowbullettype = HandGun.GetAmmoType();
        string bulletname = "";
        switch (nowbullettype)
        {
            default:bulletname = "散弹"; break;
            case BulletType.RPG:bulletname="RPG火箭弹";break;
            case BulletType.散弹: bulletname = "散弹"; break;
        }
        // Clicking flips between weapons 2 and 1 (any ID other than 2 goes to 2) through SetGun,
        // which also resets the ammo type to match the weapon.
        if (GUI.Button(new Rect(160, (0 + 4) * 40 + 10, (420 - 20), 40), "武器类型:"+weaponstr))
        {
            switch (WeaponID)
            {
                case 2:SetGun(1);break;
                default: SetGun(2); break;
            }
        }
        // Changes only the ammo type (RPG becomes scatter, anything else becomes RPG), so ammo and
        // weapon can differ until SetGun runs again.
        if (GUI.Button(new Rect(160, (0 + 5) * 40 + 10, (420 - 20), 40), "发射子弹类型:"+bulletname))
        {
            switch (nowbullettype)
            {
                case BulletType.RPG: HandGun.SetAmmoType(BulletType.散弹);break;
                default :HandGun.SetAmmoType(BulletType.RPG); break;
            }        
        }
    }

    //设置是否可控制
    public bool CanControl = true;
    /// <summary>
    /// Movement state as a string: "Ground", "Jump_Up" or "Sky_Fall"; the IsGround setter tests it
    /// with Contains to decide whether an assignment counts as landing.
    /// </summary>
    private string JudgeState = "Ground";
    //获取当前玩家正在干什么动作
    public string NowAnimationName = "";
    /// <summary>
    /// One-based weapon index: SetGun uses ID - 1 to pick the sprite set and casts ID itself to
    /// BulletType, so weapon IDs and enum values have to line up.
    /// </summary>
    public int WeaponID = 1;
    //---------------------------------
    public int MaxJumpCount = 1;
    /// <summary>
    /// Backing value for Size, whose setter keeps it between 1 and 2.
    /// </summary>
    private float size = 1f;




    public PlayerInput MyPlayerInput;
    public Rigidbody2D Myrigidbody2d;
    public CapsuleCollider2D MyCollider2D;
    public Animator Myanimator;
    public Transform HeadPos;
    public Transform RightHandPos;
    /// <summary>
    /// Horizontal offsets from the transform position: the wall probes in Move start from them at
    /// height 3, the ground probes start 0.2 further outward at height 0.1, and the gizmos mark
    /// them.
    /// </summary>
    public float LeftPosOffset;
    public float RightPosOffset;
    public Transform mTransform;



    /// <summary>
    /// Awake copies this into Move_Speed; AutoFace copies Move_Speed into NowMoveSpeed each tick
    /// and divides it by 1.5 while backpedalling, so 6 becomes 4.
    /// </summary>
    public float Player_Move_Speed = 6f;
    public float Move_Speed = 6f;
    [Tooltip("面朝方向")]
    public int FaceDirection = 1;
    public GameObject ColliderObj;
    /// <summary>
    /// Sign of the raw horizontal input; Mathf.Sign(0) returns 1, so no input counts as pointing
    /// right.
    /// </summary>
    public int Input_Direction = 1;
    /// <summary>
    /// Facing captured when a run begins; HoldPress_Input restarts the run whenever the input
    /// direction no longer matches it.
    /// </summary>
    public int runDirection = 1;
    private bool stop = false;
    /// <summary>
    /// Aim side, +1 or -1, set by mostly horizontal swipes in HoldPress_Input and used to place the
    /// aim point.
    /// </summary>
    [Tooltip("鼠标指向")]
    public int MouseDirection = 1;
    [Tooltip("跳跃强度")]
    public Vector2 JumpStrenth = new Vector2(0, 100);
    [Tooltip("移动速度")]
    private float NowMoveSpeed;




    public float AttackCD = 1f;
    /// <summary>
    /// Seconds loaded into nowrushcd after each rush; MyUpdate counts it down while control is on,
    /// and RushCDOVER clears it at once.
    /// </summary>
    public float RushCD = 10f;
    /// <summary>
    /// Vertical-velocity history, newest first: each controlled tick inserts at index 0 and drops
    /// index 100 once the count reaches 101, so at most 100 samples are kept; IsGrounds follows the
    /// same rule.
    /// </summary>
    public List<float> prevelocity = new List<float>();
    public List<bool> IsGrounds = new List<bool>();
    /// <summary>
    /// Unsigned angle, 0 to 180 degrees, between the facing vector and the bone's aim vector;
    /// AutoFace reads it, but AdjustBodyDirection runs later in the tick, so AutoFace sees the
    /// previous tick's value.
    /// </summary>
    private float MouseAngle = 90f;
    
    /// <summary>
    /// Last non-zero aim vector, used when the aim point sits exactly on the bone and the
    /// normalized difference is zero.
    /// </summary>
    private Vector2 beforeRotateDirection = Vector2.up;



    private Vector2 Main_hand_Delta;
    /// <summary>
    /// Filled and cleared within each HoldPress_Input call, so no entries carry over between ticks.
    /// </summary>
    private List<Vector2> Deltapos = new List<Vector2>();

    /// <summary>
    /// Facing captured when a rush starts, so RushMove keeps its direction even if the character
    /// turns during the rush.
    /// </summary>
    private int rushdirection = 1;
    /// <summary>
    /// Suffix of the animator states "Rush_" and "RushBack_" that a rush plays.
    /// </summary>
    public int Rush_Id = 2;

    public bool Shoot = false;
    private bool CantTurn = false;
    private bool Attacking = false;
    public float RunSpeedAdd = 0f;
    /// <summary>
    /// Latch that lets JudgeIsFall enter Sky_Fall only once per airborne stretch; the landing
    /// branch of the IsGround setter clears it.
    /// </summary>
    private bool FallSpeedSettoZero = false;
    [Tooltip("身体大小")]
    [SerializeField]
    private List<Vector3> MyBodySize;

    public bool isground = false;
    private bool isgournd__Judge;
    /// <summary>
    /// Objects already hit in the current body swing; BodyPhysicsAttackBegin clears it, and
    /// BodyAttack skips any overlap already listed, so each target takes at most one hit per swing.
    /// </summary>
    private List<GameObject> AttackedAimes = new List<GameObject>();
    //-------------------------------------
    public Health myhealth;
    public Transform GunPos;
    public Transform BodyAttackPos;
    public Transform BodyBone;
    public Gun HandGun;
    public int AllSun = 0;
    /// <summary>
    /// While above zero, releasing jump does not cancel the rise; landing resets it to 0.
    /// </summary>
    public int SkyShootForceTimes = 0;
    //-------
    public int isjump = 0; //大于0
    /// <summary>
    /// Any assignment made while JudgeState contains "Sky_Fall" runs the landing branch: it resets
    /// jump and sky-shoot counts, zeroes both velocity axes, plays the landing clip and returns the
    /// state to "Ground". MyUpdate therefore writes false only on a true-to-false change, so it
    /// never lands the character in mid-air.
    /// </summary>
    public bool IsGround { get { return isground; } set {
            if (JudgeState.Contains("Sky_Fall"))
            {
                isjump = 0;
                SkyShootForceTimes=0;
                Myrigidbody2d.velocity=Vector2.zero;
                Myanimator.Play("Jump_fall_down");
                JudgeState = "Ground";
                FallSpeedSettoZero=false;
            }
            isground = value; } }
    /// <summary>
    /// Passes the new running total rather than the increment: with AllSun at 10 and Amount 5,
    /// GameCenter receives 15.
    /// </summary>
    public void AddSunAmount(int Amount)
    {
        AllSun += Amount;
        GameCenter.instance.AddSunAmount(AllSun);
    }
    /// <summary>
    /// ReadPlayerData runs first because it wires the health events and fixes the weapon before the
    /// gun is attached to its mount.
    /// </summary>
    private void Awake()
    {
        //监听输入
        {
            ReadPlayerData(); //读取数据存档,读完数据之后再设置其他数据
            // Re-parents the gun under GunPos with a zero local offset so it follows that
            // transform.
            HandGun.transform.parent = GunPos.transform;
            HandGun.transform.localPosition = Vector3.zero;
            Move_Speed = Player_Move_Speed;
            NowMoveSpeed = Move_Speed;
            MyCollider2D = GetComponent<CapsuleCollider2D>();
            mTransform = GetComponent<Transform>();

            // The generated actions wrapper has to be enabled before its actions report values;
            // PlayerOnDie disposes it.
            MyPlayerInput = new PlayerInput();
            MyPlayerInput.Enable();
            Click_Input();

            // MyUpdate runs before HoldPress_Input, so the aim point built in AutoFace uses the
            // swipe values from the previous tick; HoldPress_Input runs even while CanControl is
            // false.
            MyBaseUpdate.AddListener(() => { MyUpdate(); HoldPress_Input(); });//初始化Update方法

        }
    }

    void ReadPlayerData() //读取玩家的存档
    {
        // GetAttack and the sun load both run on the health OnStart event; GetAttack also runs on each hit.
        myhealth.OnStart += GetAttack;
        myhealth.OnHit += GetAttack;
        myhealth.OnDie += PlayerOnDie;
        myhealth.OnStart += () =>
        {
            AllSun = DataSave.DataSaveCenter.AllSun;
            GameCenter.instance.AddSunAmount(AllSun);

        };
        if (!GameCenter.instance.Set_Infinit_Mode && !Debug_MODE) //不处在无限模式(读档)
        {
            HandGun.Damage = DataSave.DataSaveCenter.GunDamage;
            HandGun.BulletCount = DataSave.DataSaveCenter.BulletCount;
            HandGun.BulletThrough = DataSave.DataSaveCenter.BulletThrough;
            HandGun.AdditiveMeleeDamage = DataSave.DataSaveCenter.MeleeDamage;
            Rush_Id = DataSave.DataSaveCenter.Rush_Id;
            WeaponID = DataSave.DataSaveCenter.WeaponID;
        }
        else if (!Debug_MODE)
        {
            // Infinite mode without debug sets fixed starting values through
            // GameCenter.instance.Player, while Rush_Id and WeaponID keep their serialized values.
            GameCenter.instance.Player.HandGun.Damage = -20;
            GameCenter.instance.Player.HandGun.BulletCount = 2;
            GameCenter.instance.Player.HandGun.BulletThrough = 0;
            GameCenter.instance.Player.HandGun.AdditiveMeleeDamage = -30;
        }
        // Runs in every mode, so sprites and ammo type match WeaponID once loading is done.
        SetGun(WeaponID);
    }

    /// <summary>
    /// Hides every sprite object of every gun entry and then shows those of entry ID - 1; for
    /// example, SetGun(2) shows entry 1 and sets the ammo type to (BulletType)2, both on the
    /// bullet_type field and through SetAmmoType.
    /// </summary>
    public void SetGun(int ID)
    {
        foreach (AllGuns j in GameCenter.instance.Player.HandGun.AllGunSprite)
        {
            foreach (GameObject k in j.spirte)
            {
                k.SetActive(false);
            }
        }
        foreach (GameObject k in GameCenter.instance.Player.HandGun.AllGunSprite[ID - 1].spirte)
        {
            k.SetActive(true);
        }
        GameCenter.instance.Player.HandGun.bullet_type = (BulletType)ID;
        WeaponID = ID;
        HandGun.SetAmmoType((BulletType)ID);
    }
    public bool Stop { get { return stop; } set { stop = value; } }
    public bool IsSky { get { return isjump > 0; } }
    //--------------
    public float Size
    {
        get { return size; }
        // Out-of-range values are pinned rather than rejected: 3 becomes 2 and 0.5 becomes 1.
        set { size = Mathf.Clamp(value, 1, 2); }
    }
    public void SetNowAnimation(string animationname)
    {
        NowAnimationName = animationname;
    }
    /// <summary>
    /// Input smoothing and the run bonus update every tick; movement, ground probing, histories,
    /// rush cooldown and the floor clamp run only while CanControl is true.
    /// </summary>
    void MyUpdate()
    {
        //键盘输入
        float input_horizontal_0 = MyPlayerInput.Daifu.Horizontal.ReadValue<Vector2>().x; //X轴水平移动
        // Eases toward the raw input at 6 units per second, so going from 0 to full input takes
        // about 0.17 s, a step of 0.1 per frame at 60 fps.
        input_horizontal = Mathf.MoveTowards(input_horizontal, input_horizontal_0, Time.deltaTime * 6);
        input_horizontal = Mathf.Clamp(input_horizontal, -1, 1);
        // Stop comes from the raw value, so the moment the key is released Move stops translating
        // even though input_horizontal is still easing toward 0.
        Input_Direction = (int)Mathf.Sign(input_horizontal_0);
        Stop = input_horizontal_0 == 0;
        // The run bonus grows at 4 per second up to 10 (2.5 s to reach the cap) only while the
        // input points right; any other input resets it to 0.
        if (input_horizontal_0 > 0)
        {
            RunSpeedAdd = Mathf.Clamp(RunSpeedAdd + Time.deltaTime * 4, 0, 10);
        }
        else
        {
            RunSpeedAdd = 0;
        }
        Myanimator.SetFloat("RunSpeedAdd", RunSpeedAdd);
        if (CanControl)
        {
            //----Move-------
            Move();
            AutoFace();
            JudgeIsFall();
            AdjustBodyDirection();
            //-------------------
            RaycastHit2D LeftBottomHit = MyTools.CreateOffsetRaycast2D(transform.position,new Vector2(LeftPosOffset-0.2f,0.1f), Vector2.down, 0.5f, 1 << 3);
            RaycastHit2D RightBottomHit = MyTools.CreateOffsetRaycast2D(transform.position,new Vector2(RightPosOffset+0.2f,0.1f), Vector2.down, 0.5f, 1 << 3);
            // Two downward probes of length 0.5 on layer 3 only; a hit by either probe counts as
            // grounded.
            if (LeftBottomHit || RightBottomHit)
            {
                IsGround = true;
            }
            else if (IsGround)
            {
                IsGround = false;
            }
            // These histories grow only while control is on, so JudgeIsFall sees no new samples
            // when CanControl is false.
            prevelocity.Insert(0, Myrigidbody2d.velocity.y);
            if (prevelocity.Count > 100)
            {
                prevelocity.RemoveAt(100);
            }
            IsGrounds.Insert(0, IsGround);
            if (IsGrounds.Count > 100)
            {
                IsGrounds.RemoveAt(100);
            }
            // The countdown may dip slightly below zero, which is fine because OnRushStarted tests
            // for <= 0.
            if (nowrushcd > 0)
            {
                nowrushcd -= Time.deltaTime;
            }

            //不能掉到地板下
            if (mTransform.position.y < GameCenter.instance.Ground_min)
            {
                // Pins the height to GameCenter's Ground_min and keeps x and z.
                mTransform.position = new Vector3(mTransform.position.x, GameCenter.instance.Ground_min,mTransform.position.z);
            }
        }
    }

    public void RushCDOVER()
    {
        nowrushcd = 0;
    }
    public float Get_input_horizontal()
    {
        return input_horizontal;
    }

    /// <summary>
    /// Uses the vector from the aim point to the bone, not from the bone to the aim point. Facing
    /// right with the aim straight ahead gives (-1, 0) and an angle of 180; aim straight up gives
    /// (0, -1) and 90.
    /// </summary>
    private void AdjustBodyDirection()
    {
        Vector2 AimDirection = (BodyBone.position - AimMousePos).normalized;
        if (AimDirection == Vector2.zero)
        {
            AimDirection = beforeRotateDirection;
        }
        BodyBone.up = AimDirection;
        //--------------------
        Vector2 FaceVector = Vector2.right* FaceDirection; 
        MouseAngle = Vector2.Angle(FaceVector, AimDirection);
        //----------
        beforeRotateDirection = AimDirection;
    }
    private float input_horizontal=0;
    private float nowrushcd=0;
    private bool Isrun = false;
    private bool Isrush = false;
    public bool Moving = false;
    /// <summary>
    /// Wall probes of length 1 at height 3 on layers 3 and 14; a hit zeroes only the input heading
    /// into that side, so the eased input has to ramp up again.
    /// </summary>
    public void Move()
    {
        RaycastHit2D LeftHit = MyTools.CreateOffsetRaycast2D(transform.position, new Vector2(LeftPosOffset, 3f), Vector2.left, 1f, 1 << 3 | 1 << 14);
        RaycastHit2D RightHit = MyTools.CreateOffsetRaycast2D(transform.position, new Vector2(RightPosOffset, 3f), Vector2.right, 1f, 1 << 3 | 1 << 14);
        Moving = !Stop;
        // Moving is cleared whenever either probe hits, whatever the direction, and RushMove then
        // applies no movement.
        if (LeftHit || RightHit)
        {
            if (LeftHit && input_horizontal < 0)
            {
                input_horizontal = 0;
            }
            if (RightHit && input_horizontal > 0)
            {
                input_horizontal = 0;
            }
            Moving = false;
        }
        //---------
        if (!Stop)
        {
            // Speed is the eased input times NowMoveSpeed plus RunSpeedAdd: full input at 6 with a
            // bonus of 2 moves 8 units per second.
            transform.Translate(input_horizontal * Time.deltaTime * (NowMoveSpeed + RunSpeedAdd), 0, 0);
        }        
        Myanimator.SetFloat("Move", input_horizontal);
    }

    /// <summary>
    /// Any name containing the grass-step text is treated as a footstep: it plays only while the
    /// eased input is non-zero, and it switches to the roof-step sound when FootTag contains the
    /// tile text. All other names play unchanged at the player's position.
    /// </summary>
    public void PlayAudio_Daifu(string AudioName)
    {
        bool isgrass = AudioName.Contains("踩草地");
        
        if (!isgrass)
        {
            MasterAudio.PlaySound3DAtVector3(AudioName,gameObject.transform.position);
        }
        else if(isgrass && input_horizontal!=0)
        {
            string nowtype = "踩草地";
            if (FootTag.Contains("瓦片"))
            {
                nowtype = "踩房顶";
            }
            MasterAudio.PlaySound3DAtVector3(nowtype, gameObject.transform.position);
        }
    }
    public void MeleeBeginAttack()
    {
        HandGun.PhysicsAttackBegin();
    }

    public void MeleePrepare()
    {
        HandGun.ShowPrepareLight();
    }
    /// <summary>
    /// Adds Time.deltaTime on each call, so the charge is measured in seconds when the call happens
    /// once per frame; OnMeleeCanceled compares it against 0.425.
    /// </summary>
    public void AddMeleePower()
    {
        HandGun.MeleeValue += Time.deltaTime;
    }
    public void SetMeleeZero()
    {
        HandGun.MeleeValue = 0;
    }
    /// <summary>
    /// A held rush starts a run when neither rushing nor running; while running, a change of input
    /// direction calls BeginRun again, which captures the new facing. A held fire plays the shoot
    /// state on layer 1 unless the gun is reloading.
    /// </summary>
    private void HoldPress_Input()
    {
        //持续按键监听
        if ((!Isrush && !Isrun && MyPlayerInput.Daifu.Rush.ReadValue<float>() == 1 )|| (Isrun && Input_Direction !=runDirection)) //长按事件-冲刺
        {
            BeginRun();
        }
        if (MyPlayerInput.Daifu.Fire.ReadValue<float>()==1 )
        {
            if (!HandGun.Reloading )
            {
                Myanimator.SetFloat("AttackCD", AttackCD);
                Myanimator.Play("ShotGun_Shoot", 1);
            }
        }
        // Three touch slots each report a start point and a delta; only touches starting right of
        // x = 1200 count, and a later slot overwrites an earlier one, so slot 2 wins.
        Hand_Delta_0 = MyPlayerInput.Daifu.Swap_0.ReadValue<Vector2>();
        Start_point_0 = MyPlayerInput.Daifu.StartPos_0.ReadValue<Vector2>();
        Hand_Delta_1 = MyPlayerInput.Daifu.Swap_1.ReadValue<Vector2>();
        Start_point_1 = MyPlayerInput.Daifu.StartPos_1.ReadValue<Vector2>();
        Hand_Delta_2 = MyPlayerInput.Daifu.Swap_2.ReadValue<Vector2>();
        Start_point_2 = MyPlayerInput.Daifu.StartPos_2.ReadValue<Vector2>();
        Hand_Swap_Direction = Vector2.zero;
        if (Start_point_0.x > 1200)
        {
            Hand_Swap_Direction = Hand_Delta_0;
            Deltapos.Add(Hand_Delta_0);
        }
        if (Start_point_1.x > 1200)
        {
            Hand_Swap_Direction = Hand_Delta_1;
            Deltapos.Add(Hand_Delta_1);
        }
        if (Start_point_2.x > 1200)
        {
            Hand_Swap_Direction = Hand_Delta_2;
            Deltapos.Add(Hand_Delta_2);
        }
        // With at least one right-side touch recorded, a swipe whose last accepted delta is mostly
        // horizontal (|x| > 80, |y| < 50) sets MouseDirection to the sign of its x.
        foreach (var i in Deltapos)
        {
            if (MyTools.GetAbs(Hand_Swap_Direction.x) > 80 && MyTools.GetAbs(Hand_Swap_Direction.y) < 50)
            {
                MouseDirection = (int)(Mathf.Sign(Hand_Swap_Direction.x));
            }
        }
        // Vertical swipes accumulate at twice their y delta, clamped to ±800; a delta of 30 raises
        // the aim height by 60.
        Android_Swap_Hight = Mathf.Clamp(Android_Swap_Hight + Hand_Swap_Direction.y *2, -800, 800);
        Deltapos.Clear();
    }

    /// <summary>
    /// The aim point lies on an L-shaped path: height 0 puts it 810 units ahead of the bone on the
    /// MouseDirection side, and height 800 puts it 10 ahead and 800 up.
    /// </summary>
    private void GetMousePostionAndDirection()
    {
        float R = 810;
        AimMousePos= BodyBone.position + (MouseDirection * Vector3.right) * (R- MyTools.GetAbs(Android_Swap_Hight)) + Vector3.up * Android_Swap_Hight;
    }

    public Vector3 AimMousePos;
    public void SetCantTurn(bool value)
    {
        CantTurn = value;
    }
    /// <summary>
    /// Moves the object to layer 8 until RushOver restores layer 9, and adds 6 to the run bonus,
    /// capped at 10.
    /// </summary>
    private void Rush()
    {
        Isrush = true;
        Myanimator.Play("Rush_" + Rush_Id);
        gameObject.layer = 8;
        RunSpeedAdd = Mathf.Clamp(RunSpeedAdd + 6, 0, 10);
        rushdirection = FaceDirection;
    }
    /// <summary>
    /// Same as Rush but without the speed boost; only the animation prefix differs, and
    /// rushdirection still takes the current facing.
    /// </summary>
    private void RushBack()
    {
        Isrush = true;
        Myanimator.Play("RushBack_" + Rush_Id);
        gameObject.layer = 8;
        rushdirection = FaceDirection;
    }

    public void BeginRun()
    {
        Myanimator.SetBool("Run", true);
        Isrun = true;
        runDirection = FaceDirection;
    }
    /// <summary>
    /// Clearing the run bonus here also resets the damage scaling used by PhysicsAttack and heavy
    /// melee swings.
    /// </summary>
    public void StopRun()
    {
        RunSpeedAdd = 0;
        Myanimator.SetBool("Run", false);
        Isrun = false;
    }

    public void RushOver()
    {
        Isrush = false;
        gameObject.layer = 9;
    }

    /// <summary>
    /// Speed is multiplied by deltaTime, so calling this once per frame moves Speed units per
    /// second along the direction captured at rush start.
    /// </summary>
    public void RushMove(int Speed)
    {
        if (Moving)
        {
            // Rush movement is applied only while Moving is set: while there is walking input and
            // neither wall probe hits.
            transform.Translate(rushdirection*Vector2.right * Speed * Time.deltaTime);
        }
        
    }

    private Vector2 Hand_Delta_0;
    private Vector2 Start_point_0;
    private Vector2 Hand_Delta_1;
    private Vector2 Start_point_1;
    private Vector2 Hand_Delta_2;
    private Vector2 Start_point_2;
    public void WaveGunOver()
    {
        HandGun.PhysicsAttackOver();
        HandGun.TrailFx.gameObject.SetActive(false);
    }
    private Vector2 Hand_Swap_Direction;
    private float Android_Swap_Hight;

    /// <summary>
    /// Rebuilds the aim point, resets the move speed, may flip facing and the x scale, sets the
    /// backpedal state and tells the camera which way to lead.
    /// </summary>
    public void AutoFace()
    {
        GetMousePostionAndDirection();
        //鼠标转向
        NowMoveSpeed = Move_Speed;
        // Facing changes only when MouseAngle is outside 60 to 90 degrees. Facing right with
        // MouseDirection -1 and level aim gives an angle near 0, so the character flips; with
        // height 700 the angle is about 81, so steep aim does not flip it.
        if (MouseDirection < 0)
        {
            if (MyTools.GetAbs(MouseAngle) > 90 || MyTools.GetAbs(MouseAngle) < 60)
            {
                FaceDirection = -1;
                transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
            }
        }
        else if (MouseDirection > 0)
        {
            if (MyTools.GetAbs(MouseAngle) > 90 || MyTools.GetAbs(MouseAngle) < 60)
            {
                FaceDirection = 1;
                transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
            }
        }
        // Backpedalling, meaning the eased input opposes the aim side, is slowed and animated only
        // while no jump is in progress.
        if (input_horizontal < 0 && MouseDirection > 0 || input_horizontal > 0 && MouseDirection < 0)
        {
            //倒退了
            //倒退播放倒退动画
            if (isjump <= 0)
            {
                Myanimator.SetBool("Back", true);
                NowMoveSpeed = Move_Speed / 1.5f;
            }
        }
        // Since Mathf.Sign returns ±1, the flag clears whenever the input and the aim side agree
        // or the input is exactly 0.
        if (Mathf.Sign(MouseDirection) == Mathf.Sign(input_horizontal) || input_horizontal == 0)
        {
            Myanimator.SetBool("Back", false);
        }
        //摄像机跟随
        GameCenter.instance.SetCamera(FaceDirection);
    }
    //近战攻击相关
    private Vector3 BeginBodyAttackPos;
    public void BodyPhysicsAttackOver()
    {
        BeginBodyAttackPos = Vector2.zero;
    }
    /// <summary>
    /// Records where the swing started, so BodyAttack can derive the swing direction from the start
    /// to the current attack point.
    /// </summary>
    public void BodyPhysicsAttackBegin()
    {
        BeginBodyAttackPos = BodyAttackPos.position;
        AttackedAimes.Clear();
    } //获取身体的攻击位置
    private Vector3 BeforePoint;
    private Collider2D[] get;
    private RaycastHit2D hitnow;
    public void BodyAttack()
    {
        // Collects every collider on layers 7 and 10 within radius 1.1 of the attack point.
        Collider2D[] overlaps = Physics2D.OverlapCircleAll(BodyAttackPos.position, 1.1f, 1 << 7 | 1 << 10);
        if (BeforePoint == Vector3.zero)
        {
            BeforePoint = BodyAttackPos.position;
        }
        bool shaken = false;
        foreach (var overlap in overlaps)
        {
            // Only overlaps that carry Health and were not hit earlier in this swing take damage.
            if (overlap.GetComponent<Health>() && !AttackedAimes.Contains(overlap.gameObject))
            {
                Collider2D target = overlap;
                Vector3 Direction = (BodyAttackPos.position - BodyBone.position).normalized;
                hitnow = MyTools.CreateOffsetRaycast2D(BodyBone.position, Vector2.zero, Direction, 6, 1 << 7);
                Vector3 Get_Hit_Pos = BodyAttackPos.position;
                // A ray of length 6 from the bone toward the attack point can redirect the hit: if
                // it reaches a layer-7 collider carrying Tools, its point becomes the hit
                // position, and that collider becomes the target while its health is above 0.
                if (hitnow.collider != null && hitnow.collider.GetComponent<Tools>() != null)
                {
                    Get_Hit_Pos = hitnow.point;
                    if (hitnow.collider.GetComponent<Health>().CurrentHealth > 0)
                    {
                        target = hitnow.collider;
                    }
                }
                Vector3 SwingDirection = (BodyAttackPos.position - BeginBodyAttackPos).normalized;
                target.GetComponent<Health>().Dodelta(HandGun.AdditiveMeleeDamage, SwingDirection, Get_Hit_Pos, HitType.Melee);
                GameObject meleeFx = GameCenter.instance.GetObject(GameCenter.instance.AllPrefabs["FightActionFx"], BodyAttackPos.position, Quaternion.identity);
                GameCenter.instance.PutObject(meleeFx, 2);
                // The camera shakes once per BodyAttack call, however many targets are hit.
                if (!shaken)
                {
                    GameCenter.instance.CameraShake.Shake(0);
                    shaken = true;
                }
                // Both the ray target and the overlapping collider are recorded, so neither is hit
                // again in this swing.
                AttackedAimes.Add(target.gameObject);
                AttackedAimes.Add(overlap.gameObject);
            }
        }
        BeforePoint = BodyAttackPos.position;
    }
    public void ShootBullet()
    {
        if (HandGun == null)
        {
            return;
        }
        HandGun.ShootBullet();
    }
    public void SetWalkSpeed(float speed)
    {
    }
    /// <summary>
    /// Scales the multiplier by the run bonus: m * (1 + 0.1 * RunSpeedAdd), so 1 at the full bonus
    /// of 10 becomes 2.
    /// </summary>
    public void PhysicsAttack(float Damagemultiple = 1)
    {
        HandGun.PhysicsAttack(Damagemultiple + Damagemultiple * RunSpeedAdd * 0.1f);
    }
    //----跳跃----
    public void Jump()
    {
        // Velocity is zeroed before the impulse, so every jump, extra jumps included, starts from
        // rest with the same JumpStrenth.
        JudgeState = "Jump_Up";
        Myanimator.SetBool("Back", false);
        Myanimator.Play("Jump", 0, 0);
        Myrigidbody2d.velocity = Vector2.zero;
        isjump++;
        Myrigidbody2d.AddForce(JumpStrenth);
    }

    /// <summary>
    /// Needs more than 6 samples; with fewer, nofallup stays true and only the ground flag and the
    /// latch decide.
    /// </summary>
    public void JudgeIsFall()
    {
        bool nofallup = true;
        if (prevelocity.Count > 6)
        {
            for (int i = 0; i < 6; i++)
            {
                if (prevelocity[i] > 0)
                {
                    nofallup = false;
                    break;
                }
            }
        }
        // Triggers once the six newest vertical velocities are all at or below 0 while airborne,
        // which happens just after the apex of a jump or when walking off a ledge.
        if (nofallup && !IsGround && !FallSpeedSettoZero)
        {
            JudgeState = "Sky_Fall";
            FallSpeedSettoZero = true;
            CancelJump();
        }
    }

    /// <summary>
    /// Zeroes both velocity axes only while still rising, which cuts a jump short; a falling body
    /// keeps its speed.
    /// </summary>
    public void CancelJump()
    {
        Myanimator.Play("Jump_fall");
        jumpkey = false;
        if (Myrigidbody2d.velocity.y > 0)
        {
            Myrigidbody2d.velocity = Vector2.zero;
        }
    }

    private bool jumpkey;
    /// <summary>
    /// A rush needs the cooldown finished and no jump in progress. Because Input_Direction is 1
    /// with no input, facing left with no input chooses RushBack.
    /// </summary>
    private void OnRushStarted(InputAction.CallbackContext context)
    {
        if (nowrushcd <= 0&& isjump<=0)
        {
            if (FaceDirection != Input_Direction)
            {
                RushBack();
                MasterAudio.PlaySound3DAtVector3("瞬移", gameObject.transform.position);
                nowrushcd = RushCD;
            }
            else
            {
                Rush();
                MasterAudio.PlaySound3DAtVector3("瞬移", gameObject.transform.position);
                nowrushcd = RushCD;
            }
           
        }
    }
    /// <summary>
    /// Releasing rush ends the run only when no rush is active or the input has turned away from
    /// runDirection; otherwise the run continues.
    /// </summary>
    private void OnRushCanceled(InputAction.CallbackContext context)
    {
        //冲刺的结束
        if ((!Isrush && Isrun)|| (Isrun && Input_Direction != runDirection))
        {
            StopRun();
        }
    }
    /// <summary>
    /// With MaxJumpCount at 1, only a single jump is possible until the landing branch resets
    /// isjump.
    /// </summary>
    private void OnJumpStarted(InputAction.CallbackContext context)
    {
        if (isjump < MaxJumpCount)
        {
            jumpkey = true;
            Jump();
        }

    }
    /// <summary>
    /// Always marks the state as Sky_Fall, so releasing jump while standing makes the next grounded
    /// tick run the landing branch again.
    /// </summary>
    private void OnJumpCanceled(InputAction.CallbackContext context)
    {
        if (isjump > 0 && SkyShootForceTimes <=0)
        {
            CancelJump();
        }
        JudgeState = "Sky_Fall";
    }
    private void OnReloadStarted(InputAction.CallbackContext context)
    {
        Myanimator.Play("Reload");
        HandGun.PlayAnimation("Reload");
    }
    private void OnMeleeStarted(InputAction.CallbackContext context)
    {
        Myanimator.Play("WaveGunPre", 1);
    }
    /// <summary>
    /// A charge above 0.425 s gives a heavy swing with multiplier clamp(charge * 2.4, 0, 3) +
    /// charge * RunSpeedAdd * 0.1; a 1 s charge with a bonus of 5 gives 2.4 + 0.5 = 2.9, and
    /// shorter charges play WaveGun2 instead.
    /// </summary>
    private void OnMeleeCanceled(InputAction.CallbackContext context)
    {
        Myanimator.Play("WaveGun", 1);
        if (HandGun.MeleeValue > 0.425f)
        {
            Myanimator.Play("WaveGun", 1);
            HandGun.SetMeleeDamageMutiple(Mathf.Clamp(HandGun.MeleeValue * 2.4f, 0, 3)+ HandGun.MeleeValue*RunSpeedAdd*0.1f);
            Myanimator.SetFloat("WaveGunSpeed", 1);
            
        }
        else
        {
            Myanimator.Play("WaveGun2", 1);
        }
    }
    /// <summary>
    /// Disposes the input wrapper and blocks control, then shows the death UI 2 s later through a
    /// GameCenter coroutine.
    /// </summary>
    public void PlayerOnDie()
    {
        MyPlayerInput.Dispose();
        CanControl = false;
        Stop = true;
        Myanimator.Play("Die");
        MasterAudio.PlaySound3DAtVector3("吃掉脑子", gameObject.transform.position);
        StartCoroutine(
             GameCenter.instance.延迟执行(2, () =>
             {
                 GameCenter.instance.DieUI.SetActive(true);
             })
             );
        // In infinite mode the saved sun total is reset to 0 on death.
        if (GameCenter.instance.Set_Infinit_Mode)
        {
            DataSave.DataSaveCenter.AllSun = 0;
        }

    }
    /// <summary>
    /// Knockback along the last hit direction is applied before the GameCenter null check, so it
    /// happens even when no health display can be updated.
    /// </summary>
    public void GetAttack()
    {
        Myrigidbody2d.AddForce(myhealth.EndHitDirection * 20);
        if (GameCenter.instance == null)
        {
            return;
        }
        GameCenter.instance.ShowBrainsAmount(myhealth.CurrentHealth);
    }
    /// <summary>
    /// The GamePass flag makes the exit tile complete the level once; control is then turned off
    /// and God mode keeps the player from taking further damage.
    /// </summary>
    private void OnTriggerStay2D(Collider2D other)
    {
        //锁定逻辑
        if (other.gameObject.CompareTag("Exit") && !GameCenter.instance.GamePass)
        {
            GameCenter.instance.GameComplete();
            CanControl = false;
            myhealth.God = true;
            GameCenter.instance.GamePass = true;
        }


    }

    /// <summary>
    /// Marks the head point and the two side offsets used by the wall and ground probes when the
    /// object is selected in the editor.
    /// </summary>
    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(HeadPos.position, 0.05f);
        Gizmos.DrawWireSphere(transform.position+Vector3.right*RightPosOffset, 0.05f);
        Gizmos.DrawWireSphere(transform.position+Vector3.right*LeftPosOffset, 0.05f);
    }
}
