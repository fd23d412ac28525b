using System;
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// The player's coins, kept (encrypted) in the user's data
    /// </summary>
    public class GameMoney
    {
        private const string MoneyKey = "AES_KEY_PLACEHOLDER_16";

        private readonly GameManager _gameManager;

        /// <summary>
        /// Raised with the new amount when the money changes
        /// </summary>
        public Action<int> OnMoneyChanged;

        public GameMoney(GameManager gameManager)
        {
            _gameManager = gameManager;
        }

        public int GetMoneyAmount()
        {
            int amount;
            int.TryParse(AES.Decrypt(_gameManager.GameServerApi.User.Money, MoneyKey), out amount);
            return amount;
        }

        /// <summary>
        /// Sets the money to newAmount (changed by change) and saves the user
        /// </summary>
        public void WriteMoney(int newAmount, int change)
        {
            _gameManager.GameServerApi.User.Money = AES.Encrypt(newAmount.ToString(), MoneyKey);
            _gameManager.GameServerApi.SaveUser();
            if (OnMoneyChanged != null)
            {
                OnMoneyChanged(newAmount);
            }
        }

        /// <summary>
        /// Takes the price if there is enough money
        /// </summary>
        public bool PayPrice(int price)
        {
            var amount = GetMoneyAmount();
            if (amount < price)
            {
                return false;
            }

            WriteMoney(amount - price, -price);
            return true;
        }
    }
}
