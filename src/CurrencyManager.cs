using UnityEngine;

public class CurrencyManager : ALRORIOSingleton<CurrencyManager>
{
    public bool Debugs;
    public int CurrentMoney;

    public void Start()
    {
        CheckInitialCurrency();
    }

    /// <summary>
    /// Loads the saved balance; where nothing is saved yet, the current balance is saved as the start.
    /// </summary>
    public void CheckInitialCurrency()
    {
        if (PlayerPrefs.HasKey("MoneyAvailable"))
            CurrentMoney = SaveAndLoadSystem.LoadMoney();
        else
            SaveAndLoadSystem.SaveMoney(CurrentMoney);
    }

    /// <summary>
    /// Adds the amount and saves the balance of Currency under "MoneyAvailable"; a negative amount
    /// lowers the balance.
    /// </summary>
    public void AddMoney(int Amount)
    {
        CurrentMoney += Amount;
        PlayerPrefs.SetInt("MoneyAvailable", CurrencyManager.I.CurrentMoney);
    }

    /// <summary>
    /// Subtracts only when the balance covers the amount, so the balance never goes below zero
    /// here; the change is not saved.
    /// </summary>
    public void LoseMoney(int Amount)
    {
        if (CurrentMoney >= Amount)
        {
            CurrentMoney -= Amount;
        }
        else
        {
            if (Debugs)
                Debug.Log("Don't have enough money tio make this purchase");
        }
    }
}
