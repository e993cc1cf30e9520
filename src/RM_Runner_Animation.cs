/*
 * Drives the runner's visuals. Animation_Start caches the RM_Runner, picks up the car
 * SkeletonAnimation in car mode, finds the effect objects under EffectRoot, hooks the foot trigger
 * events and applies the outfit texture. Play maps runner.State to a clip on the active rig:
 * SmoothMoves bone animation on foot, or skeleton track 0 in car mode. The PlayEffect methods
 * switch child effect objects on and off, and most of them do nothing in car mode. Most members
 * read runner or objects cached in Animation_Start, so that method must run first.
 */
using UnityEngine;


public class RM_Runner_Animation : MonoBehaviour
{
    private RM_Runner runner;
	
    /// <summary>
    /// Copied once from the runner in Animation_Start, so later changes to runner.hurtRecoveryTime
    /// do not affect the delay used by PlayEffectHurt.
    /// </summary>
    private float hurtRecoveryTime;
	
    private SmoothMoves.BoneAnimation boneAnimation;
    /// <summary>
    /// Assigned in Animation_Start only in car mode; otherwise it keeps whatever the inspector set.
    /// </summary>
    public SkeletonAnimation skeletonAnimation;

    /// <summary>
    /// Readable from outside so the physics component can position, scale and toggle the ground
    /// shadow.
    /// </summary>
    public GameObject effectShadow { get; private set; }

    /// <summary>
    /// originMaterial stays the lookup key for SwapMaterial. clothMaterial is a lazily made copy
    /// whose texture is replaced. clothTexture is the currently loaded outfit texture, unloaded
    /// before the next one loads.
    /// </summary>
    private Material originMaterial;
    private Material clothMaterial;
    private Texture2D clothTexture;

    private GameObject effectBust;

    // particle effect objects
    private GameObject effectShield;
    private GameObject effectShieldEnd;
    private GameObject effectShieldBig;
    private GameObject effectShieldEndBig;
    private GameObject effectMagnet;
    private GameObject effectLifeUp;
    private GameObject effectRunningSmoke;
    private GameObject effectChan;
    private GameObject effectFalling;
    private GameObject effectBaowu;
    private GameObject effectBigThunder;
    private GameObject effectBigThunderEnd;
    private GameObject effectBustEnd;

    private Transform effectBody;
    /// <summary>
    /// The standing offset is read from the scene. The slip offset keeps the same z and only moves
    /// x and y.
    /// </summary>
    private Vector3 effectBodyStandup;
    private Vector3 effectBodySlip;

    public void Animation_Start()
    {
        runner = gameObject.GetComponent<RM_Runner>();
		
        hurtRecoveryTime = runner.hurtRecoveryTime;
		
        // The car child is looked up only in car mode; on foot the skeleton calls below are all
        // guarded by isInCarMode.
        if (runner.isInCarMode)
        {            
            skeletonAnimation = gameObject.transform.FindChild("Car").GetComponent<SkeletonAnimation>();
        }
        boneAnimation = gameObject.GetComponent< SmoothMoves.BoneAnimation >();
        // 1.2 is the same default run speed that RM_Runner_Physics.SpeedUp restores for a zero
        // argument. This call needs runner to be assigned already.
        SetRunSpeed(1.2f);

        Transform eventEffectRoot = transform.FindChild("EffectRoot");

        effectBody = eventEffectRoot.FindChild("EffectBody");
        effectBodyStandup = effectBody.localPosition;
        effectBodySlip = new Vector3(-0.15f, 0.06f, effectBodyStandup.z);

        // Shield and magnet sit under EffectBody, so the Slip offset moves them. The other effects
        // hang directly off EffectRoot and stay put.
        effectShield = effectBody.FindChild("EffectShield").gameObject;
        effectShieldEnd = effectBody.FindChild("EffectShieldEnd").gameObject;
        effectShieldBig = effectBody.FindChild("EffectShield_Big").gameObject;
        effectShieldEndBig = effectBody.FindChild("EffectShieldEnd_Big").gameObject;
        effectMagnet = effectBody.FindChild("EffectMagnet").gameObject;
        effectLifeUp = eventEffectRoot.FindChild("EffectLifeUp").gameObject;
        effectRunningSmoke = eventEffectRoot.FindChild("EffectRunningSmoke").gameObject;
        effectChan = eventEffectRoot.FindChild("EffectChan").gameObject;
        effectBust = eventEffectRoot.FindChild("EffectBust").gameObject;
        effectFalling = eventEffectRoot.FindChild("EffectFalling").gameObject;
        effectShadow = eventEffectRoot.FindChild("EffectShadow").gameObject;
        effectBaowu = eventEffectRoot.FindChild("EffectBaowu").gameObject;
        effectBigThunder = eventEffectRoot.FindChild("EffectBigThunder").gameObject;
        effectBigThunderEnd = eventEffectRoot.FindChild("EffectBigThunderEnd").gameObject;
        effectBustEnd = eventEffectRoot.FindChild("EffectBustEnd").gameObject;

        // Routes the animation's user trigger events to userTrigger, which spawns footstep smoke.
        boneAnimation.RegisterUserTriggerDelegate(userTrigger);

        // Captured before changeCloth so the untouched original material is always the one
        // SwapMaterial replaces.
        originMaterial = boneAnimation.mMaterials[0];
        changeCloth(runner.clothId);

        // Shows the clip for whatever state the runner starts in.
        Play();
    }

    /// <summary>
    /// On each foot-in or foot-out trigger, takes a pooled smoke object and activates it at the
    /// EffectRunningSmoke marker's position. If the pool returns nothing, no smoke is shown.
    /// </summary>
    void userTrigger(SmoothMoves.UserTriggerEvent triggerEvent)
    {
        if (triggerEvent.boneName == "foot-in" || triggerEvent.boneName == "foot-out")
        {
            GameObject effectObject = RM_PoolManager.GetObject("EffectRunningSmoke");
            if (effectObject)
            {
                effectObject.transform.position = effectRunningSmoke.transform.position;
                effectObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Role id 6 with cloth 0 gets the fixed texture through changeClothToChenhe. Any other role
    /// with cloth 0 returns early and leaves the current material as it is.
    /// </summary>
    public void changeCloth(int clothId)
    {
        if (gameObject.GetComponent<RM_Runner>().roleID == 6 && clothId == 0)
        {
            changeClothToChenhe();
            return;
        }
        if (clothId == 0)
        {
            return;
        }

        if (clothMaterial == null)
        {
            // A copy is made so that replacing its texture does not alter the original material.
            clothMaterial = Instantiate(originMaterial) as Material;
        }

        if (clothTexture != null)
        {
            // The previous outfit texture is unloaded before the next one loads, so repeated
            // changes do not keep old textures in memory.
            Resources.UnloadAsset(clothTexture);
        }

        // The id is cast to byte, so values above 255 wrap; for example, 257 looks up cloth 1.
        RM_Config.Cloth config = RM_ConfigCloth.GetConfigCloth((byte) clothId);
        clothTexture = Resources.Load<Texture2D>("Cloths/Game/" + config.artResource);
        clothMaterial.mainTexture = clothTexture;

        // Repeated calls swap the same pair of materials; only the texture on clothMaterial
        // differs between outfits.
        boneAnimation.SwapMaterial(originMaterial, clothMaterial);
    }

    /// <summary>
    /// Same steps as changeCloth, but with a fixed texture path instead of a config lookup.
    /// </summary>
    public void changeClothToChenhe()
    {
        if (clothMaterial == null)
        {
            clothMaterial = Instantiate(originMaterial) as Material;
        }

        if (clothTexture != null)
        {
            Resources.UnloadAsset(clothTexture);
        }

        clothTexture = Resources.Load<Texture2D>("Cloths/Game/chenhe");
        clothMaterial.mainTexture = clothTexture;

        boneAnimation.SwapMaterial(originMaterial, clothMaterial);
    }

    /// <summary>
    /// Moves the body effects (shield, magnet) down and back while slipping, and returns them to
    /// the captured standing position afterwards.
    /// </summary>
    public void Slip(bool slip)
    {
        effectBody.localPosition = slip ? effectBodySlip : effectBodyStandup;
    }

    public void Stop()
    {
        if (runner.isInCarMode)
        {
            skeletonAnimation.state.ClearTracks();
        }
        else
        {
            boneAnimation.Stop();
        }
    }

    /// <summary>
    /// In car mode a dead car skips the Run, Fall and Glide/Fly clips entirely. Die still plays its
    /// looping clip, and the Slip state always uses the bone animation.
    /// </summary>
    public void Play()
    {
        switch (runner.State)
        {
            case RM_Runner.STATE.Run:
                if (runner.isInCarMode)
                {
                    if (runner.IsCarDie == true)
                    {
                        return;
                    }

                    skeletonAnimation.state.SetAnimation(0, "idel", true);
                }
                else
                {
                    boneAnimation.Play("run");
                }
                break;
            case RM_Runner.STATE.Jump:
                if (runner.isInCarMode)
                {
                    if (runner.IsCarDie == false)
                    {
                        skeletonAnimation.state.SetAnimation(0, "jump", false);
                    }
                }
                else
                {
                    boneAnimation.Play("jump");
					
                }
                // The jump sound plays even when a dead car skips the jump clip.
                RM_SoundManager.PlaySound("jump3");
                break;
            case RM_Runner.STATE.Jump2:
                if (runner.isInCarMode)
                {
                    if (runner.IsCarDie == false)
                    {
                        skeletonAnimation.state.SetAnimation(0, "jump", false);
                    }
                }
                else
                {
                    boneAnimation.Play("jump2");
                    
                }
                RM_SoundManager.PlaySound("jump3");
                break;
            case RM_Runner.STATE.Fall:
                if (runner.isInCarMode)
                {
                    if (runner.IsCarDie == true)
                    {
                        return;
                    }
                    skeletonAnimation.state.SetAnimation(0, "fall", false);
                }
                else
                {
                    boneAnimation.Play("fall");
                }
                break;
            case RM_Runner.STATE.Slip:
                boneAnimation.Play("Slip");
                break;
            case RM_Runner.STATE.Die:
                if (runner.isInCarMode)
                {
                    skeletonAnimation.state.SetAnimation(0, "die", true);
                }
                else
                {
                    boneAnimation.Play("die");
                }
                break;
            // Glide and Fly share one looping clip on each rig.
            case RM_Runner.STATE.Glide:
            case RM_Runner.STATE.Fly:
                if (runner.isInCarMode)
                {
                    if (runner.IsCarDie == true)
                    {
                        return;
                    }
					
                    skeletonAnimation.state.SetAnimation(0, "rush", true);
                }
                else
                {
                    boneAnimation.Play("fly");
                }
                break;
        }
    }

    /// <summary>
    /// Only the on-foot "run" clip's playback speed is changed; car mode ignores the call.
    /// </summary>
    public void SetRunSpeed(float speed)
    {
        if (!runner.isInCarMode)
        {
            boneAnimation["run"].speed = speed;
        }
    }

    /// <summary>
    /// Set by PlayEffectHurt and cleared when onCompleteHurtEffect runs or ResetCarAnimation is
    /// called.
    /// </summary>
    public bool IsHurtRecovery { get; private set; }

    public void PlayEffectHurt()
    {
        if (runner.isInCarMode)
        {
            if (runner.IsCarDie == false)
            {
                skeletonAnimation.state.SetAnimation(0, "hit", false);
            }
        }
        else
        {
            boneAnimation.Play("hurt");   
        }
        // Tweens alpha from 1 to 0.5 over 0.1 seconds through onUpdateHurtEffect. The runner then
        // stays half transparent until the Invoke below restores it.
        iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 0.5f, "time", 0.1f, "onupdate", "onUpdateHurtEffect"));
        IsHurtRecovery = true;

        // Invoke looks the method up by name, so renaming onCompleteHurtEffect silently stops the
        // recovery.
        Invoke("onCompleteHurtEffect", hurtRecoveryTime);

        RM_SoundManager.PlaySound("ClipGetHurt");
    }

    /// <summary>
    /// Writes the alpha to whichever rig is active: the bone animation's mesh color on foot, or the
    /// skeleton's alpha in car mode.
    /// </summary>
    void onUpdateHurtEffect(float value)
    {
        if (!runner.isInCarMode)
        {
            Color tmpColor = boneAnimation.mMeshColor;
            tmpColor.a = value;
            boneAnimation.mMeshColor = tmpColor;
        }
        else
        {
            skeletonAnimation.skeleton.A = value;
        }
    }

    void onCompleteHurtEffect()
    {
        onUpdateHurtEffect(1);
        IsHurtRecovery = false;
    }

    public void PlayEffectFalling()
    {
        if (!runner.isInCarMode)
        {
            effectFalling.SetActive(true);
        }
    }

    public void PlayEffectLifeUp()
    {
        if (!runner.isInCarMode)
        {
            effectLifeUp.SetActive(true);
        }
    }

    public void PlayEffectSlip(bool active)
    {
        if (!runner.isInCarMode)
        {
            effectChan.SetActive(active);
        }
    }

    /// <summary>
    /// Big or normal variants are chosen from runner.IsBigActive at the time of the call. Switching
    /// off hides both shield variants and starts the matching end effect.
    /// </summary>
    public void PlayEffectShield(bool active)
    {
        if (!runner.isInCarMode)
        {
            bool isBigMode = runner.IsBigActive;
            if (active)
            {
                effectShield.SetActive(!isBigMode);
                effectShieldBig.SetActive(isBigMode);
            }
            else
            {
                effectShield.SetActive(false);
                effectShieldBig.SetActive(false);
                effectShieldEnd.SetActive(!isBigMode);
                effectShieldEndBig.SetActive(isBigMode);
            }
        }
    }

    public void PlayEffectMagnet(bool active)
    {
        effectMagnet.SetActive(active);
    }

    /// <summary>
    /// On foot the effect sits lower (y 0.15) with its first grandchild and every child from index
    /// 1 on. In car mode it sits higher (y 0.65) with those turned off and only child 0 kept on.
    /// The active flag is applied last, after the children are set up.
    /// </summary>
    public void PlayEffectBust(bool active)
    {
        if (!runner.isInCarMode)
        {
            effectBust.transform.localPosition = new Vector3(-0.77f, 0.15f, 0);
        
            effectBust.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);

            for (int i = 1; i < effectBust.transform.childCount; ++i)
            {
                if (!effectBust.transform.GetChild(i).gameObject.activeSelf)
                {
                    effectBust.transform.GetChild(i).gameObject.SetActive(true);
                }
            }

            effectBust.SetActive(active);
        }
        else
        {
            effectBust.transform.localPosition = new Vector3(-0.77f, 0.65f, 0);
         
            effectBust.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);

            for (int i = 1; i < effectBust.transform.childCount; ++i)
            {
                if (effectBust.transform.GetChild(i).gameObject.activeSelf)
                {
                    effectBust.transform.GetChild(i).gameObject.SetActive(false);
                }
            }
            effectBust.transform.GetChild(0).gameObject.SetActive(true);

            effectBust.SetActive(active);
        }
    }

    public void PlayEffectBigThunder(bool active)
    {
        if (!runner.isInCarMode)
        {
            effectBigThunder.SetActive(active);
        }
    }

    /// <summary>
    /// In car mode the attack clip plays only when called with fromBattle, and its Complete handler
    /// puts the looping idle clip back on track 0.
    /// </summary>
    public void PlayEffectAttack(bool fromBattle = false)
    {
        if (runner.isInCarMode)
        {
            if (runner.IsCarDie == true)
            {
                return;
            }

            if (fromBattle == true)
            {
                skeletonAnimation.state.SetAnimation(0, "attack", false).Complete +=
                (state, trackIndex, loopCount) =>
                {
                    skeletonAnimation.state.SetAnimation(0, "idel", true);
                };
            }

        }
        else
        {
            boneAnimation.Play("attack");
        }
    }

    /// <summary>
    /// On foot the run clip is restarted before cross-fading into "New Clip", so the fade starts
    /// from the run pose.
    /// </summary>
    public void PlayAttackForLichen(bool fromBattle = false)
    {
        if (runner.isInCarMode)
        {
            if (runner.IsCarDie == true)
            {
                return;
            }

            if (fromBattle == true)
            {
                skeletonAnimation.state.SetAnimation(0, "attack", false).Complete +=
                (state, trackIndex, loopCount) =>
                {
                    skeletonAnimation.state.SetAnimation(0, "idel", true);
                };
            }
        }
        else
        {
            boneAnimation.Play("run");
            boneAnimation.CrossFade("New Clip");
        }
    }

    /// <summary>
    /// The run clip is restarted only in the Run state. The cross-fade into attack2 happens in any
    /// state.
    /// </summary>
    public void PlayAttack()
    {
        if (runner.State == RM_Runner.STATE.Run)
        {
            boneAnimation.Play("run");
        }
        boneAnimation.CrossFade("attack2");
    }

    /// <summary>
    /// The attack clip is queued on track 1 with no delay, looping, so track 0's movement clip
    /// keeps playing underneath.
    /// </summary>
    public void PlayAttackCar()
    {
        if (runner.IsCarDie == false)
        {
            skeletonAnimation.state.AddAnimation(1, "attack", true, 0f);
        }
    }

    public void ClearTracks()
    {
        skeletonAnimation.state.ClearTracks();
    }

    /// <summary>
    /// Restores full alpha and the idle loop directly, without waiting for the hurt recovery
    /// callback.
    /// </summary>
    public void ResetCarAnimation()
    {
        IsHurtRecovery = false;
        skeletonAnimation.skeleton.A = 1;
        skeletonAnimation.state.SetAnimation(0, "idel", true);
    }

    public void PlayEffectBaowu()
    {
        if (!runner.isInCarMode)
        {
            effectBaowu.SetActive(true);
        }
    }

    public void PlayEffectBigThunderEnd()
    {
        if (!runner.isInCarMode)
        {
            effectBigThunderEnd.SetActive(true);
        }
    }

    public void PlayEffectBustEnd()
    {
        if (!runner.isInCarMode)
        {
            effectBustEnd.SetActive(true);
        }
    }
}
