/*
 * Builds the player's in-game actors. SetupRoles creates the next role's runner and then the main
 * role's runner through createRunner. createRunner instantiates the role prefab, attaches any
 * cloth-specific hand item, copies this component's tunables and the game manager's gravity values
 * into the runner and its physics, fills health, and leaves the runner inactive. SetupRunnerPets
 * reads runner and nextRunner, so it must run after SetupRoles. SetupNpcRoles prebuilds one
 * inactive NPC per unlocked role plus a default under key 0, and GetNpcRole looks them up. DoSkill
 * starts a repeating timer that grants a shield while the auto-shield game property stays
 * non-zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RM_GameManager_Player : MonoBehaviour
{
    /// <summary>
    /// Main role's runner, built by SetupRoles; null when the main role id is 0 or has no role
    /// config.
    /// </summary>
    public RM_Runner runner { get; protected set; }

    /// <summary>
    /// Runner for the user's next role, built before the main one; null under the same conditions
    /// as runner.
    /// </summary>
    public RM_Runner nextRunner { get; protected set; }

    //单位生命值减少速度.
    public float lostHealthPerSec;

    //受伤后，恢复一次能量所需的时间.
    public float hurtRecoveryTime;

    //第一段跳跃力
    public float firstJumpForce;

    //划翔跳力
    public float secondJumpForce;

    //两段跳最大等级系数
    public float keepUpSpeedMutiply;

    private RM_Runner runner_Role;
    private RM_Runner runner_Car;
    private RM_Runner nextRunner_Role;
    private RM_Runner nextRunner_Car;

    /// <summary>
    ///初始化玩家可用角色
    ///</summary>
    public virtual void SetupRoles()
    {
        // The game property is switched to the next role before nextRunner is built and switched
        // back to the main role before RoleProperty is read, so the main role is the active one
        // when this method returns.
        RM_Common.GameProperty.SwitchToNextRole();
        RM_UserProperty userProperty = RM_Common.UserProperty;
        nextRunner = createRunner(userProperty.nextRole, userProperty.nextRoleClothId, userProperty.nextRoleLevel, userProperty.nextCarId);
        RM_Common.GameProperty.SwitchToMainRole();
        RM_RoleProperty roleProperty = RM_Common.RoleProperty;
        runner = createRunner(roleProperty.id, roleProperty.clothId, roleProperty.level, roleProperty.carId);
    }

    /// <summary>
    /// Returns null when roleId is 0 or has no role config; otherwise the prefab is loaded from
    /// "Runner/Main/" plus the config's artResource.
    /// </summary>
    protected virtual RM_Runner createRunner(byte roleId, byte clothId, byte level, byte carId = 0)
    {
        if (roleId == 0)
            return null;
        RM_Config.Role roleConfig = null;
        roleConfig = RM_ConfigRole.GetConfigRole((byte)roleId);
        if (roleConfig == null)
            return null;

        GameObject main = (GameObject)Resources.Load("Runner/Main/" + roleConfig.artResource);

        GameObject runnerRole = (GameObject)Instantiate(main);
        runnerRole.name = "Runner";

        // Cloth ids 11, 6, 12, 14 and 15 each need a held item. The prefab's hand bone is searched
        // first. If the item is absent, it is taken from RM_GameManager.instance.other and
        // reparented onto the hand, which moves that object rather than copying it.
        if (clothId == 11)
        {
            Transform t = runnerRole.transform.FindChild("Root").FindChild("point").FindChild("body").FindChild("arm-out").FindChild("arm-out2").FindChild("hand-out").FindChild("Sheild");
            if (t == null)
            {
                t = RM_GameManager.instance.other.transform.FindChild("Sheild");
                t.parent = runnerRole.transform.FindChild("Root").FindChild("point").FindChild("body").FindChild("arm-out").FindChild("arm-out2").FindChild("hand-out");
                t.localPosition = Vector3.zero;
                t.localScale = new Vector3(0.5f, 0.5f, 1f);
                t.gameObject.SetActive(true);
            }
            else
            {
                t.gameObject.SetActive(true);
            }

            // The order of renames matters. The existing EffectShield becomes EffectShield_1
            // first, so that when captain is renamed to EffectShield only one child answers to
            // that name.
            if (runnerRole.transform.FindChild("EffectRoot").FindChild("EffectBody").FindChild("EffectShield") != null)
            {
                runnerRole.transform.FindChild("EffectRoot").FindChild("EffectBody").FindChild("EffectShield").name = "EffectShield_1";
            }
            if (runnerRole.transform.FindChild("EffectRoot").FindChild("EffectBody").FindChild("captain") != null)
            {
                runnerRole.transform.FindChild("EffectRoot").FindChild("EffectBody").FindChild("captain").name = "EffectShield";
            }
        }
        else if (clothId == 6)
        {
            Transform t = runnerRole.transform.FindChild("Root").FindChild("point").FindChild("body").FindChild("arm1-in").FindChild("arm2-in").FindChild("hand-in").FindChild("zhang");
            if (t == null)
            {
                t = RM_GameManager.instance.other.transform.FindChild("zhang");
                t.parent = runnerRole.transform.FindChild("Root").FindChild("point").FindChild("body").FindChild("arm1-in").FindChild("arm2-in").FindChild("hand-in");
                t.localPosition = new Vector3(0.15f, -0.25f, -2f);
                t.localScale = new Vector3(0.7f, 0.7f, 1f);
                t.gameObject.SetActive(true);
            }
            else
            {
                t.gameObject.SetActive(true);
            }
        }
        else if (clothId == 12)
        {
            // Only "qiang" on the inner hand is checked, but when it is missing two objects are
            // attached: qiang2 to the inner hand and qiang1 to the outer hand under the arm1-out
            // chain.
            Transform t = runnerRole.transform.FindChild("Root").FindChild("point").FindChild("body").FindChild("arm1-in").FindChild("arm2-in").FindChild("hand-in").FindChild("qiang");

            if (t == null)
            {
                t = RM_GameManager.instance.other.transform.FindChild("qiang2");
                t.parent = runnerRole.transform.FindChild("Root").FindChild("point").FindChild("body").FindChild("arm1-in").FindChild("arm2-in").FindChild("hand-in");
                t.localPosition = new Vector3(0.067f, 0.012f, -2f);
                t.localScale = new Vector3(0.3f, 0.3f, 1);
                t.gameObject.SetActive(true);
                t = RM_GameManager.instance.other.transform.FindChild("qiang1");
                t.parent = runnerRole.transform.FindChild("Root").FindChild("point").FindChild("body").FindChild("arm1-out").FindChild("arm2-out").FindChild("hand-out");
                t.localPosition = new Vector3(0.075f, -0.07f, -2f);
                t.localScale = new Vector3(0.3f, 0.3f, 1);
                t.gameObject.SetActive(true);
            }
            else
            {
                t.gameObject.SetActive(true);
            }
        }
        else if (clothId == 14)
        {
            Transform t = runnerRole.transform.FindChild("Root").FindChild("point").FindChild("body").FindChild("arm-in").FindChild("arm-in-2").FindChild("hand-in").FindChild("chuizi");
            if (t == null)
            {
                t = RM_GameManager.instance.other.transform.FindChild("chuizi");
                t.parent = runnerRole.transform.FindChild("Root").FindChild("point").FindChild("body").FindChild("arm-in").FindChild("arm-in-2").FindChild("hand-in");
                t.localPosition = new Vector3(0.1f, 0.05f, -2f);
                t.localScale = new Vector3(1f, 1f, 1f);
                t.gameObject.SetActive(true);
            }
            else
            {
                t.gameObject.SetActive(true);
            }
        }
        else if (clothId == 15)
        {
            Transform t = runnerRole.transform.FindChild("Root").FindChild("point").FindChild("body").FindChild("arm-in").FindChild("arm-in-2").FindChild("hand-in").FindChild("gong");
            if (t == null)
            {
                t = RM_GameManager.instance.other.transform.FindChild("gong");
                t.parent = runnerRole.transform.FindChild("Root").FindChild("point").FindChild("body").FindChild("arm-in").FindChild("arm-in-2").FindChild("hand-in");
                t.localPosition = new Vector3(-0.07f, 0.02f, -2f);
                t.localScale = new Vector3(1f, 1f, 1f);
                t.gameObject.SetActive(true);
            }
            else
            {
                t.gameObject.SetActive(true);
            }
        }

        //设置玩家基本属性
        RM_Runner runnerMain = runnerRole.GetComponent<RM_Runner>();
        runnerMain.clothId = clothId;
        runnerMain.level = level;
        runnerMain.roleID = roleId;
        // Outside Normal mode the runner gets CarType.None. mCar and carLevel on the next lines
        // are still looked up with the carId argument, not with this adjusted value.
        runnerMain.carId = (RM_GameManager.instance.GameMode == GameMode.Normal) ? carId : (byte)CarType.None;
        runnerMain.mCarId = runnerMain.carId;
        runnerMain.mCar = RM_CarProperty.getConfigCar(carId);
        runnerMain.carLevel = RM_CarProperty.getCarData(carId).carLevel;
        runnerMain.lostHealthPerSec = lostHealthPerSec;
        runnerMain.hurtRecoveryTime = hurtRecoveryTime;

        //设置载具
        if (RM_GameManager.instance.GameMode == GameMode.Normal && carId != (byte)CarType.None)
        {
            UnityEngine.Object carPrefab = Resources.Load("Car/Car" + carId);
            GameObject car = (GameObject)Instantiate(carPrefab);
            car.name = "Car";
            car.transform.parent = runnerRole.transform;
            car.transform.localPosition = new Vector3(0.3f, -0.42f, 0);
        }

        RM_Runner_Physics runnerMainGravity = runnerRole.GetComponent<RM_Runner_Physics>();
        // The gravity settings come from the RM_GameManager on this same GameObject, so that
        // component must sit beside this one.
        RM_GameManager runnerMainGameMangager = base.gameObject.GetComponent<RM_GameManager>();
        runnerMainGravity.gravity = runnerMainGameMangager.gravity;
        runnerMainGravity.glideGravity = runnerMainGameMangager.glideGravity;
        runnerMainGravity.glideTime = runnerMainGameMangager.glideTime;
        runnerMainGravity.FirstJumpForce = firstJumpForce;
        runnerMainGravity.SecondJumpForce = secondJumpForce;
        runnerMainGravity.KeepUpSpeedMultiply = keepUpSpeedMutiply;
        RM_GameProperty gameProperty = RM_Common.GameProperty;
        int multiJumpUpperLimitAdd = gameProperty.multiJumpUpperLimitAdd;
        // A runner gets two jumps plus any positive bonus. For example, a bonus of 1 gives 3
        // jumps, while 0 or a negative value gives 2.
        runnerMainGravity.MaxJumpTimes = 2 + (multiJumpUpperLimitAdd > 0 ? multiJumpUpperLimitAdd : 0);
        runnerMainGravity.IsGlideEnabled = gameProperty.glide > 0;

        RM_Runner_Property runnerMainProperty = runnerRole.GetComponent<RM_Runner_Property>();
        // Every new runner starts at full health and stays inactive until something else activates
        // it.
        runnerMainProperty.health = runnerMain.MaxHealth; //当前生命值
        runnerRole.SetActive(false);

        return runnerMain;
    }

    /// <summary>
    ///创建单个载具
    ///</summary>
    protected virtual RM_Runner createCar(byte carId)
    {
        UnityEngine.Object carPrefab = Resources.Load("Car/jiakechong");

        GameObject carRole = (GameObject)Instantiate(carPrefab);
        carRole.name = "Car";

        //设置玩家基本属性
        RM_Runner runnerMain = carRole.GetComponent<RM_Runner>();
        runnerMain.clothId = 0;
        runnerMain.level = 0;
        runnerMain.roleID = 0;
        runnerMain.carId = carId;
        runnerMain.carLevel = RM_CarProperty.getCarData(carId).carLevel;

        runnerMain.lostHealthPerSec = lostHealthPerSec;
        runnerMain.hurtRecoveryTime = hurtRecoveryTime;

        RM_Runner_Physics runnerMainGravity = carRole.GetComponent<RM_Runner_Physics>();
        RM_GameManager runnerMainGameMangager = base.gameObject.GetComponent<RM_GameManager>();
        runnerMainGravity.gravity = runnerMainGameMangager.gravity;
        runnerMainGravity.glideGravity = runnerMainGameMangager.glideGravity;
        runnerMainGravity.glideTime = runnerMainGameMangager.glideTime;
        runnerMainGravity.FirstJumpForce = firstJumpForce;
        runnerMainGravity.SecondJumpForce = secondJumpForce;
        runnerMainGravity.KeepUpSpeedMultiply = keepUpSpeedMutiply;

        RM_GameProperty gameProperty = RM_Common.GameProperty;

        int multiJumpUpperLimitAdd = gameProperty.multiJumpUpperLimitAdd;
        // Same jump limit rule as for role runners: two jumps, plus the game property's value when
        // it is positive.
        runnerMainGravity.MaxJumpTimes = 2 + (multiJumpUpperLimitAdd > 0 ? multiJumpUpperLimitAdd : 0);
        runnerMainGravity.IsGlideEnabled = gameProperty.glide > 0;

        RM_Runner_Property runnerMainProperty = carRole.GetComponent<RM_Runner_Property>();
        runnerMainProperty.health = runnerMain.MaxHealth; //当前生命值
        carRole.SetActive(false);

        return runnerMain;
    }

    public void DoSkill()
    {
        // Cancelling first keeps repeated calls from stacking timers. LichenSkill then first runs
        // after 1 second and again every 30 seconds.
        CancelInvoke("LichenSkill");
        InvokeRepeating("LichenSkill", 1, 30f);
    }

    /// <summary>
    /// Acts on RM_GameManager.instance.runner, not on this component's runner field. When
    /// autoShield is 0 the timer stops for good. While a shield is active or the runner is dead,
    /// the tick is skipped; otherwise a 30-second shield is granted.
    /// </summary>
    private void LichenSkill()
    {
        if (RM_Common.GameProperty.autoShield == 0)
        {
            CancelInvoke("LichenSkill");
            return;
        }
        if (RM_GameManager.instance.runner.IsShieldActive)
        {
            return;
        }
        if (!RM_GameManager.instance.runner.IsDie)
        {
            RM_GameManager.instance.runner.GetItemShield(30f);
        }
    }

    public RM_Runner_Pet runnerPet { get; private set; }

    public RM_Runner_Pet nextRunnerPet { get; private set; }

    /// <summary>
    /// 初始化玩家宠物
    /// </summary>
    public void SetupRunnerPets()
    {
        // Pets are parented under the camera controller, so they move with the view rather than
        // with the runner.
        Transform cameraTransform = RM_GameManager.instance.cameraController.transform;
        RM_PetProperty petProperty = RM_Common.PetProperty;
        runnerPet = createRunnerPet(petProperty.id, cameraTransform);
        if (runnerPet != null)
            runnerPet.runner = runner;

        RM_UserProperty userProperty = RM_Common.UserProperty;
        nextRunnerPet = createRunnerPet(userProperty.nextRolePetId, cameraTransform);
        if (nextRunnerPet != null)
            nextRunnerPet.runner = nextRunner;
    }

    /// <summary>
    /// Returns null for pet id 0 or an unknown config. It adds a kinematic, gravity-free Rigidbody
    /// and a trigger SphereCollider, so the pet receives trigger events without being pushed by
    /// physics. The returned component sits on the inner prefab object. Its "Pet" wrapper is the
    /// object placed at local (-3, 1, 10) under the camera and deactivated.
    /// </summary>
    private RM_Runner_Pet createRunnerPet(byte petId, Transform parent)
    {
        if (petId == 0)
            return null;
        RM_Config.Pet petConfig = RM_PetProperty.GetConfigPet(petId);
        if (petConfig == null)
            return null;

        UnityEngine.Object petPrefab = Resources.Load("Pet/Prefebs/Pet" + petId);

        GameObject mainPet = (GameObject)Instantiate(petPrefab);
        mainPet.tag = "Pet";
        mainPet.name = petPrefab.name;
        Rigidbody mainPetRigidbody = mainPet.AddComponent<Rigidbody>();
        mainPetRigidbody.useGravity = false;
        mainPetRigidbody.isKinematic = true;
        SphereCollider mainPetSphereCollider = mainPet.AddComponent<SphereCollider>();
        mainPetSphereCollider.isTrigger = true;
        RM_Runner_Pet runnerPet = mainPet.AddComponent<RM_Runner_Pet>();
        runnerPet.ratio = 0.5f;
        runnerPet.frequency = 1.0f;
        GameObject pet = new GameObject("Pet");
        runnerPet.pet = pet;
        mainPet.transform.parent = pet.transform;
        pet.transform.parent = parent;
        pet.transform.localPosition = new Vector3(-3, 1, 10);
        pet.SetActive(false);
        return runnerPet;
    }

    /// <summary>
    /// Prebuilt NPC runners keyed by role id; stays null until SetupNpcRoles runs.
    /// </summary>
    private Dictionary<byte, RM_NpcRunner> npcRunners;

    [HideInInspector]
    public RM_NpcRunner npcRunner;

    /// <summary>
    /// 初始化NPC角色
    /// </summary>
    public void SetupNpcRoles()
    {
        GameObject npcRoot = new GameObject("NPCRoot");
        npcRoot.transform.parent = this.transform;

        npcRunners = new Dictionary<byte, RM_NpcRunner>();
        // Dictionary.Add throws on an existing key, so unlocked role ids must be distinct and must
        // not include 0, which is added below. Ids with no role config are skipped.
        foreach (byte r in RM_Common.UserProperty.unlockRoleId)
        {
            RM_Config.Role configRole = RM_ConfigRole.GetConfigRole((byte)r);
            if (configRole != null)
            {
                npcRunners.Add(r, createNpcRunner(npcRoot.transform, configRole.artResource, r));
            }
        }
        // Key 0 holds a default NPC built from the "Runner" art resource.
        npcRunners.Add(0, createNpcRunner(npcRoot.transform, "Runner", 0));
    }

    /// <summary>
    /// Loads the prefab from "Runner/Npc/" plus artResource, parents it under the given root,
    /// leaves it inactive and tags it with roleId.
    /// </summary>
    RM_NpcRunner createNpcRunner(Transform parent, String artResource, byte roleId)
    {
        UnityEngine.Object npcRolePrefab = Resources.Load("Runner/Npc/" + artResource);

        GameObject roleNpcRunner = (GameObject)Instantiate(npcRolePrefab);
        roleNpcRunner.name = "NpcRunner";
        roleNpcRunner.transform.parent = parent;
        roleNpcRunner.SetActive(false);

        RM_NpcRunner runnerNpc = roleNpcRunner.GetComponent<RM_NpcRunner>();
        runnerNpc.RoleId = roleId;

        return runnerNpc;
    }

    /// <summary>
    /// Returns null for ids without a prebuilt NPC. SetupNpcRoles must have run first, because the
    /// dictionary is null before that.
    /// </summary>
    public RM_NpcRunner GetNpcRole(byte roleId)
    {
        if (npcRunners.ContainsKey(roleId))
            return npcRunners[roleId];
        else
            return null;
    }
}
