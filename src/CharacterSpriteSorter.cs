/*
 * Gives a character's body-part renderers consecutive sorting orders, so left limbs draw behind
 * the body and right limbs draw in front. The block of orders is centred on sortingOrder plus an
 * offset that the data asset gives for the character transform. Update reads that offset each
 * frame and re-sorts only when it changes. OnValidate re-sorts after inspector edits.
 */
using UnityEngine;

public class CharacterSpriteSorter : MonoBehaviour
{
    [SerializeField]
    private Transform character;
    [SerializeField]
    private SpriteSorterData data;

    [SerializeField]
    private int sortingOrder = 0;

    [SerializeField]
    private SpriteRenderer[] bodySR = new SpriteRenderer[0];
    [SerializeField]
    private SpriteRenderer[] leftArmSR = new SpriteRenderer[0];
    [SerializeField]
    private SpriteRenderer[] leftLegSR = new SpriteRenderer[0];
    [SerializeField]
    private SpriteRenderer[] rightArmSR = new SpriteRenderer[0];
    [SerializeField]
    private SpriteRenderer[] rightLegSR = new SpriteRenderer[0];

    private int offsetOrder = 0;
    private int offsetOrderBuf;

    private void OnValidate()
    {
        Resort();
    }

    private void Update()
    {
        offsetOrderBuf = data.GetOrder(character);

        if (offsetOrderBuf != offsetOrder)
        {
            offsetOrder = offsetOrderBuf;
            Resort();
        }
    }

    /// <summary>
    /// These are shared by all instances as scratch space and are only read within one Resort call.
    /// </summary>
    private static int amountBuf;
    private static int idBuf;
    
    private void Resort()
    {
        amountBuf = bodySR.Length + leftArmSR.Length + leftLegSR.Length + rightArmSR.Length + rightLegSR.Length;
        // Example: 2 body renderers and 1 of each limb make 6. With sortingOrder 10 and offset 0,
        // numbering starts at 7: left arm 7, left leg 8, body 9 and 10, right leg 11, right arm
        // 12.
        idBuf = sortingOrder - (int)(amountBuf * 0.5f) + offsetOrder;

        Sort(leftArmSR, idBuf);
        idBuf += leftArmSR.Length;
        Sort(leftLegSR, idBuf);
        idBuf += leftLegSR.Length;
        Sort(bodySR, idBuf);
        idBuf += bodySR.Length;
        Sort(rightLegSR, idBuf);
        idBuf += rightLegSR.Length;
        Sort(rightArmSR, idBuf);
        idBuf += rightArmSR.Length;
    }

    private void Sort(SpriteRenderer[] srArr, int id)
    {
        for (int i = 0; i < srArr.Length; i++)
        {
            // Null entries are skipped but still use up their order number, so the parts after
            // them keep their places.
            if (srArr[i] != null) srArr[i].sortingOrder = id + i;
        }
    }
}
