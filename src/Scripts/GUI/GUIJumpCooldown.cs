/*
 * Shows one pooled icon per jump charge. Each GUI_JUMP_COOLDOWN_UPDATED message carries one ratio
 * per charge. The handler grows or shrinks the icon list to match the ratio count. It then sets
 * each icon's fill to its ratio and uses the full colour only when the ratio is exactly 1.
 */
using UnityEngine;
using IXVELIX.Object;
using System.Collections.Generic;
using System.Linq;

using IXVELIX.ObjectPooling;

using IXVELIX.Messages;


public class GUIJumpCooldown : MonoBehaviour
{
    [SerializeField]
    GameObject JumpChargeGroup;
    [SerializeField]
    Color rechargingColor;
    [SerializeField]
    Color fullyChargedColor;

    List<GUIJumpCharge> JumpCharges = new List<GUIJumpCharge>();



    private void Start()
    {
        MSGer.AddListener<MSGS.GUI_JUMP_COOLDOWN_UPDATED>(OnJumpCooldownUpdated);
    }

    void AddPowerIcon()
    {
        var go = ObjectPoolHandler.Get<GUIJumpCharge>("GUI_JUMP");
        go.transform.SetParent(JumpChargeGroup.transform, false);
        go.gameObject.SetActive(true);
        go.image.fillAmount = 1;
        JumpCharges.Add(go);
    }

    void RemovePowerIcon()
    {
        Debug.Log("removing " + JumpChargeGroup.transform.childCount);
        // The group's last child and the list's last entry are assumed to be the same icon, so the
        // group must hold only these icons in the order they were added.
        Transform child = JumpChargeGroup.transform.GetChild(JumpChargeGroup.transform.childCount - 1);
        ObjectPoolHandler.Release(child.gameObject);
        JumpCharges.RemoveAt(JumpCharges.Count - 1);
    }

    void OnJumpCooldownUpdated(MSGS.GUI_JUMP_COOLDOWN_UPDATED msg)
    {
        // For example, ratios [1, 0.4] with three icons removes one icon. The first icon is then
        // fully charged and the second is 40% filled in the recharging colour.
        if (JumpCharges.Count != msg.ratios.Length)
        {
            while (JumpCharges.Count > msg.ratios.Length)
            {
                RemovePowerIcon();
            }
            while (JumpCharges.Count < msg.ratios.Length)
            {
                AddPowerIcon();
            }
        }

        for (int i = 0; i < msg.ratios.Length; i++)
        {
            JumpCharges[i].image.fillAmount = msg.ratios[i];
            // This is an exact comparison, so a ratio of 0.999 still shows as recharging.
            if (msg.ratios[i] == 1)
            {
                JumpCharges[i].image.color = fullyChargedColor;
            }
            else
            {
                JumpCharges[i].image.color = rechargingColor;
            }
        }
    }
}
