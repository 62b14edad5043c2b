/*
 * Backs a debug panel whose buttons flip two global static flags and relabel the matching text.
 * Any code can read INFINITE_PREMIUM and INFINITE_SHIELDS directly.
 */
using FullSerializer;
using IXVELIX.Messages;
using System.Linq.Expressions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
public class Cheats : MonoBehaviour {
	
	public static bool INFINITE_PREMIUM;
	public static bool INFINITE_SHIELDS;

    [SerializeField]
    TextMeshProUGUI premiumText,shieldText;

	/// <summary>
	/// The labels are set to OFF here without reading the flags, which start out false.
	/// </summary>
	private void Awake()
	{
        premiumText.text = "Premium Hax OFF";
        shieldText.text = "Shield Hax OFF";
	}

	public void DeleteSave(){
	}

	public void TogglePremium(){
        
        INFINITE_PREMIUM = !INFINITE_PREMIUM;
        premiumText.text = INFINITE_PREMIUM ? "Premium Hax ON":"Premium Hax OFF";
	}

	public void ToggleShields()
    {
        
        INFINITE_SHIELDS = !INFINITE_SHIELDS;
        shieldText.text = INFINITE_SHIELDS ? "Shield Hax ON" : "Shield Hax OFF";
	}
}
