/*
 * Fills a game info panel from an ItemDataComponent: title, genre with release year, and the
 * quoted review with the author in orange. The score is run through a curve, and the result sets
 * both the shown number and a background colour blended from red through yellow to green. When
 * enabled, the read-more button is shown only if the game has a URL, and clicking it opens that
 * URL.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System;
using IXVELIX.Extensions;

public class GUIMetaItemData : MonoBehaviour {
    [SerializeField] TextMeshProUGUI gameTitelLabel;
    [SerializeField] TextMeshProUGUI genreLabel;
    [SerializeField] TextMeshProUGUI reviewLabel;
    [SerializeField] Button readMoreButton;
    [SerializeField] TextMeshProUGUI betaCriticScore;
    [SerializeField] Image betaCriticBackground;
    [SerializeField] AnimationCurveObject betaCriticScoreMapper;
    [SerializeField] bool useReadMoreButton = true;
    /// <summary>
    /// Evenly spaced colour stops; a mapped score of 0 sits on red, 0.5 on yellow and 1 on green.
    /// </summary>
    Color[] betaCriticColors = 
        {
            new Color(1, 0, 0), 
            new Color(1, 1, 0), 
            new Color(0, 1, 0) // Hongher brøk gir høyer score
        };

    public void SetMetaItemData(ItemDataComponent itemData)
    {
        gameTitelLabel.text = itemData.GameInfo.gameName;
        genreLabel.text = itemData.GameInfo.genre + " - " + itemData.GameInfo.releaseYear;
        reviewLabel.text = "\"" + itemData.GameInfo.reviewInfo.review + "\" - <color=#FD9E01FF>" + itemData.GameInfo.reviewInfo.reviewAuthor + "</color>";
        // Expects the curve to return 0 to 100 so that after scaling the floor and ceil indices
        // stay within the three stops. For example, 75 becomes 0.75, then 0.75 × 2 = 1.5, so floor
        // is 1, ceil is 2 and the lerp at 0.5 gives a yellow-green.
        var mapedValue = betaCriticScoreMapper.animationCurve.Evaluate(itemData.NormalTotalEffectScore) * 0.01f;
        var floor = Mathf.FloorToInt(mapedValue * (betaCriticColors.Length - 1));
        var ceil = Mathf.CeilToInt(mapedValue * (betaCriticColors.Length - 1));
        betaCriticScore.text = (mapedValue * 100).ToString("0");
        betaCriticBackground.color = Color.Lerp(betaCriticColors[floor], betaCriticColors[ceil], ((mapedValue * (betaCriticColors.Length - 1)) - floor));
        bool buttonShouldBeActive = !String.IsNullOrEmpty(itemData.GameInfo.url);
        if(useReadMoreButton)
        {
            readMoreButton.gameObject.SetActive(buttonShouldBeActive);
            if(buttonShouldBeActive)
            {
                // Clears earlier listeners so reusing this panel for another item does not also
                // open the previous item's URL.
                readMoreButton.onClick.RemoveAllListeners();
                readMoreButton.onClick.AddListener(()=>{
                    Application.OpenURL(itemData.GameInfo.url);
                });
            }
        }
    }
}
