/*
 * Updates the HUD icons for head item, body item and attack type by using the player's enum values
 * as indexes into sprite arrays. Equip calls show the matching sprite, and unequip calls show the
 * sprite at the EMPTY index.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemBarManagerScript : MonoBehaviour {

    public      Sprite[]    bodyItems;
    public      Sprite[]    headItems;
    public      Sprite[]    attackTypes;
    private     Image       headImg;
    private     Image       bodyImg;
    private     Image       attackImg;

    void Awake() {

        // The three icon Images are found by name once in Awake, and every later call writes to
        // them.
        headImg = GameObject.Find("HeadIconUI").GetComponent<Image>();
        bodyImg = GameObject.Find("BodyIconUI").GetComponent<Image>();
        attackImg = GameObject.Find("AttackIconUI").GetComponent<Image>();

    }

    public void onUIBodyItemEquipped(PlayerControllerScript.BodyItems what) {

        // The enum value is the array index, so bodyItems must follow the BodyItems order with one
        // sprite for each value. The same holds for the other arrays.
        bodyImg.sprite = bodyItems[(int) what];

    }

    public void onUIBodyItemUnequip() {

        // The EMPTY entry is the "no item" sprite for bodies, heads and attacks; arrays must hold
        // it.
        bodyImg.sprite = bodyItems[(int) PlayerControllerScript.BodyItems.EMPTY];

    }

    public void onUIHeadItemEquipped(PlayerControllerScript.HeadItems what) {

        headImg.sprite = headItems[(int) what];

    }

    public void onUIHeadItemUnequip() {

        headImg.sprite = headItems[(int) PlayerControllerScript.HeadItems.EMPTY];

    }

    public void onUIAttackEquipped(PlayerControllerScript.AttackType what) {

        attackImg.sprite = attackTypes[(int) what];

    }

    public void onUIAttackUnequip() {

        attackImg.sprite = attackTypes[(int) PlayerControllerScript.AttackType.EMPTY];

    }

}
