using System.Collections.Generic;
using UnityEngine;
using Fabric.Answers;

/// <summary>
/// Thin wrappers around Fabric Answers level and custom events.
/// </summary>
public class FabricAnalyticsCaller : MonoBehaviour
{
    public void StartMission(string message)
    {
        Answers.LogLevelStart(message);
    }

    public void EndMission(string message)
    {
        Answers.LogLevelEnd(message);
    }
    public void OwningPlayer(string playerName, int gemConsumed)
    {
        string logName = "Own Player";
        var attributes = new Dictionary<string, object>();
        // Attribute keys include " : " and are logged exactly as written, so dashboard filters
        // must use the same strings.
        attributes.Add("Player Name : ", playerName);
        attributes.Add("Gems Amount : ", gemConsumed);

        //If you want to display customer info in a simple, filterable table inside of the Crashlytics dashboard, log them as Answers custom events.
        Answers.LogCustom(logName, attributes);

    }

    public void UnlockPlayer(string playerName, int atGameLevel)
    {
        string logName = "Unlock Player";
        var attributes = new Dictionary<string, object>();
        attributes.Add("Player Name : ", playerName);
        attributes.Add("At Game Level : ", atGameLevel);

        //If you want to display customer info in a simple, filterable table inside of the Crashlytics dashboard, log them as Answers custom events.
        Answers.LogCustom(logName, attributes);

    }

    public void PurchasingWithGems(string productName, int investedGems, int purchaseAmount)
    {
        string logName = "Purchasing Products with gems";
        var attributes = new Dictionary<string, object>();
        attributes.Add("Product Name : ", productName);
        attributes.Add("Invested Gems : ", investedGems);
        attributes.Add("Amount : ", purchaseAmount);

        //If you want to display customer info in a simple, filterable table inside of the Crashlytics dashboard, log them as Answers custom events.
        Answers.LogCustom(logName, attributes);

    }

    public void InAppPurchaseOfGems(string bundleName, int price, int gemAmount)
    {
        string logName = "InApp Purchase";
        var attributes = new Dictionary<string, object>();
        attributes.Add("Bundle Name : ", bundleName);
        // price is an int, so fractional USD prices cannot be logged.
        attributes.Add("Price in USD : ", price);
        attributes.Add("Game Amount : ", gemAmount);

        //If you want to display customer info in a simple, filterable table inside of the Crashlytics dashboard, log them as Answers custom events.
        Answers.LogCustom(logName, attributes);

    }

    public void RewardUsers(int gameLevel, int amount)
    {
        string logName = "Reward on Watch ad";
        var attributes = new Dictionary<string, object>();
        attributes.Add("At Game Level : ", gameLevel);
        attributes.Add("Gem Amount : ", amount);

        //If you want to display customer info in a simple, filterable table inside of the Crashlytics dashboard, log them as Answers custom events.
        Answers.LogCustom(logName, attributes);
        // The message always says 10 gems, whatever amount is.
        print("Rwarded 10 gems");

    }
}
