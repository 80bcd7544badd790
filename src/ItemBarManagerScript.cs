using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Updates the head, body and attack HUD icons from the equipped items.
/// </summary>
public class ItemBarManagerScript : MonoBehaviour {

    public      Sprite[]    bodyItems;
    public      Sprite[]    headItems;
    public      Sprite[]    attackTypes;
    private     Image       headImg;
    private     Image       bodyImg;
    private     Image       attackImg;

    void Awake() {

        headImg = GameObject.Find("HeadIconUI").GetComponent<Image>();
        bodyImg = GameObject.Find("BodyIconUI").GetComponent<Image>();
        attackImg = GameObject.Find("AttackIconUI").GetComponent<Image>();

    }

    public void onUIBodyItemEquipped(PlayerControllerScript.BodyItems what) {

        // Sprite arrays must follow the order of the matching enum values.
        bodyImg.sprite = bodyItems[(int) what];

    }

    public void onUIBodyItemUnequip() {

        // Index 2 is the "no item" sprite for bodies, index 4 for heads and 2 for attacks; arrays
        // must hold them.
        bodyImg.sprite = bodyItems[2];

    }

    public void onUIHeadItemEquipped(PlayerControllerScript.HeadItems what) {

        headImg.sprite = headItems[(int) what];

    }

    public void onUIHeadItemUnequip() {

        headImg.sprite = headItems[4];

    }

    public void onUIAttackEquipped(PlayerControllerScript.AttackType what) {

        attackImg.sprite = attackTypes[(int) what];

    }

    public void onUIAttackUnequip() {

        attackImg.sprite = attackTypes[2];

    }

}
