using UnityEngine;
using System.Collections.Generic;
using SmoothMoves;
using System;
using static RM_Common;

public class RM_NpcRunnerSkin : MonoBehaviour
{
    private BoneAnimation boneAnimation;

    private Material originMaterial;
    private Material clothMaterial;

    private Texture2D originTexture;
    private Texture2D clothTexture;

    /// <summary>
    /// 动作皮肤
    /// </summary>
    public Texture2D[] skin;

    /// <summary>
    /// 随机命令贴图
    /// </summary>
    /// <param name="roldId"></param>
    public void RandomCloth(byte roldId)
    {
        // The first call finds the animation and keeps its original material and texture. The
        // clone is made once and reused.
        if (boneAnimation == null)
        {
            boneAnimation = this.gameObject.GetComponent<BoneAnimation>();

            originMaterial = boneAnimation.mMaterials[0];
            originTexture = originMaterial.mainTexture as Texture2D;
        }

        if (clothMaterial == null)
        {
            clothMaterial = GameObject.Instantiate(originMaterial) as Material;
        }

        // The previously loaded cloth texture is released before a new one is chosen.
        if (clothTexture != null)
        {
            Resources.UnloadAsset(clothTexture);
            clothTexture = null;
        }

        // A non-empty skin array takes priority over the configured cloths.
        if (skin.Length > 0)
        {
            clothMaterial.mainTexture = skin[UnityEngine.Random.Range(0, skin.Length)];
        }
        else
        {
            List<RM_Config.Cloth> clothList = RM_ConfigCloth.GetAllConfigCloths(roldId);
            // With no configured cloths the method returns before the swap, so the material stays
            // as it was.
            if (clothList.Count == 0) return;
            // This reseeds the global UnityEngine.Random, which also affects later draws
            // elsewhere.
            UnityEngine.Random.seed = (int)UserProperty.GetTimeStamp();
            // Value 0 is the default cloth and 1 to Count map to clothList[value - 1]. The upper
            // bound is exclusive, giving Count + 1 choices.
            int value = UnityEngine.Random.Range(0, clothList.Count + 1);

            // Rerolls until the outfit differs from the player's, with clothId 0 meaning the
            // default. With cloths of id 3 and 5 and the player wearing 5, only 0 or 1 is kept.
            while ((value == 0 && RM_GameManager.instance.runner.clothId == 0) || (value > 0 && clothList[value - 1].id == RM_GameManager.instance.runner.clothId))
            {
                UnityEngine.Random.seed += 1024;
                value = UnityEngine.Random.Range(0, clothList.Count + 1);
            }

            //0为默认衣服
            if (value == 0)
            {
                // Role 6 loads its default from Resources rather than using the original texture.
                if (roldId == 6)
                {
                    clothTexture = Resources.Load<Texture2D>("Cloths/Game/chenhe");
                    clothMaterial.mainTexture = clothTexture;
                    
                }
                else
                {
                    clothMaterial.mainTexture = originTexture;
                }
            }
            else
            {
                clothTexture = Resources.Load<Texture2D>("Cloths/Game/" + clothList[value - 1].artResource);
                clothMaterial.mainTexture = clothTexture;
            }
            
        }

        boneAnimation.SwapMaterial(originMaterial, clothMaterial);
    }
}
