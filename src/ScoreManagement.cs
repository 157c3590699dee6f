/*
 * Shows wood, food, gem and egg-token counts as text and sliders, and adds to them in animated
 * steps. Each Update method schedules one DOTween scale tween per unit on this object, with start
 * delays 0.02 seconds apart beginning at 0.5. Each tween's OnComplete adds one to the matching
 * Preferences value and redraws its text and slider. The tem counters grow by the whole amount at
 * call time, before any unit lands, and UpdateAchiements redraws all four counts from Preferences
 * at once.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ScoreManagement : MonoBehaviour
{
    public Slider woodSlider;
    public Slider foodSlider;
    public Slider gemSlider;
    public Slider tokkenSlider;

    public int woodMaximumValue;
    public int foodMaximumValue;
    public int gemMaximumValue;
    public int tokkenMaximumValue;

    public Text woodText;
    public Text foodText;
    public Text gemText;
    public Text tokkenText;

    /// <summary>
    /// Running totals of the amounts requested through the Update methods; this class does not
    /// reset them.
    /// </summary>
    public int temGemCount;
    public int temFoodCount;
    public int temWoodCount;
    public int temTokkenCount;

    [Header("If demo tick this")]
    public bool demo;

    GameObject empty;

    /// <summary>
    /// delay is shared by all Update methods and reset to 0.5 at each call, so a second call starts
    /// its schedule fresh while the first call's tweens may still be running.
    /// </summary>
    float delay = 0.5f, addToDelay = 0.02f;

    private void Start()
    {
        if (!demo)
        {
            woodSlider.minValue = 0;
            woodSlider.maxValue = woodMaximumValue;

            foodSlider.minValue = 0;
            foodSlider.maxValue = foodMaximumValue;

            gemSlider.maxValue = 0;
            gemSlider.maxValue = gemMaximumValue;

            tokkenSlider.maxValue = 0;
            tokkenSlider.maxValue = tokkenMaximumValue;

            UpdateAchiements();

            // The Update methods tween this object, which is assigned only when demo is off.
            empty = this.gameObject;
        }
    }

    public void UpdateWood(int woodCount)
    {
        delay = 0.5f;
        // Example: a woodCount of 3 starts tweens delayed 0.5, 0.52 and 0.54 s, and each lasts 0.1
        // s, so Wood rises by one at about 0.6, 0.62 and 0.64 s. A zero or negative count
        // schedules nothing.
        for (int i = 0; i < woodCount; i++)
        {
            empty.transform.DOScale(1, 0.1f).SetDelay(delay).OnComplete(() =>
            {
                Preferences.Instance.Wood++;
                woodText.text = Preferences.Instance.Wood.ToString();
                woodSlider.value = Preferences.Instance.Wood;
            });
            delay += addToDelay;
        }

        temWoodCount += woodCount;
    }

    public void UpdateGems(int gemCount)
    {
        delay = 0.5f;

        for (int i = 0; i < gemCount; i++)
        {
            empty.transform.DOScale(1, 0.1f).SetDelay(delay).OnComplete(() =>
            {
                Preferences.Instance.Gem++;
                gemText.text = Preferences.Instance.Gem.ToString();
                gemSlider.value = Preferences.Instance.Gem;
            });

            delay += addToDelay;
        }

        temGemCount += gemCount;
    }

    public void UpdateFood(int foodCount)
    {
        delay = 0.5f;
        for (int i = 0; i < foodCount; i++)
        {
            empty.transform.DOScale(1, 0.1f).SetDelay(delay).OnComplete(() =>
            {
                Preferences.Instance.Food++;
                foodText.text = Preferences.Instance.Food.ToString();
                foodSlider.value = Preferences.Instance.Food;
            });
            delay += addToDelay;
        }

        temFoodCount += foodCount;
    }

    /// <summary>
    /// Raises Food in the same stepped way as UpdateFood, but leaves temFoodCount unchanged.
    /// </summary>
    public void UpdateFood1(int foodCount)
    {
        delay = 0.5f;
        for (int i = 0; i < foodCount; i++)
        {
            empty.transform.DOScale(1, 0.1f).SetDelay(delay).OnComplete(() =>
            {
                Preferences.Instance.Food++;
                foodText.text = Preferences.Instance.Food.ToString();
                foodSlider.value = Preferences.Instance.Food;
            });
            delay += addToDelay;
        }
    }

    public void UpdateTokkens(int tokkenCount)
    {
        delay = 0.5f;
        for (int i = 0; i < tokkenCount; i++)
        {
            empty.transform.DOScale(1, 0.1f).SetDelay(delay).OnComplete(() =>
            {
                Preferences.Instance.EggTokens++;
                tokkenText.text = Preferences.Instance.EggTokens.ToString();
                tokkenSlider.value = Preferences.Instance.EggTokens;
            });
            delay += addToDelay;
        }

        temTokkenCount += tokkenCount;
    }



    /// <summary>
    /// Sets every text and slider straight from Preferences without animation; the Slider clamps
    /// any value above the maxima set in Start.
    /// </summary>
    public void UpdateAchiements()
    {
        woodText.text = Preferences.Instance.Wood.ToString();
        foodText.text = Preferences.Instance.Food.ToString();
        gemText.text = Preferences.Instance.Gem.ToString();
        tokkenText.text = Preferences.Instance.EggTokens.ToString();

        woodSlider.value = Preferences.Instance.Wood;
        foodSlider.value = Preferences.Instance.Food;
        gemSlider.value = Preferences.Instance.Gem;
        tokkenSlider.value = Preferences.Instance.EggTokens;
    }
}
