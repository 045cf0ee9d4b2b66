/*
 * Describes one chest reward, which is gold, runes or a thing, and converts it to and from text of
 * type number, thing id, amount and id joined by '|'. Title, IconName and ThingType look the thing
 * up in the things manager only for thing rewards. The two availability checks compare the thing
 * with the selected hero's level and class. TryGetReward credits gold or runes to the player with
 * a logged reason, while a thing reward is only reported as granted.
 */
using System;
using UnityEngine;

[Serializable]
public class ChestReward
{
    public ChestRewardType type;

    public string thingId;

    public int amount;

    private readonly string id;

    public ChestReward(string data)
    {
        // Expects the four fields in the order Serialize writes them. Fewer fields throw
        // IndexOutOfRangeException, and a non-numeric type or amount throws FormatException.
        string[] strs = data.Split(new char[] { '|' });
        this.type = (ChestRewardType)Convert.ToInt32(strs[0]);
        this.thingId = strs[1];
        this.amount = Convert.ToInt32(strs[2]);
        this.id = strs[3];
    }

    public ChestReward(ChestRewardType type, string thingId, int amount)
    {
        this.type = type;
        this.thingId = thingId;
        this.amount = amount;
        // A fresh GUID makes each reward built here distinct under IsEquals, even when its type,
        // thing and amount match another reward's.
        this.id = Guid.NewGuid().ToString().Replace('-', '+');
    }

    public ChestReward()
    {
        this.type = ChestRewardType.Thing;
        this.thingId = string.Empty;
        this.amount = 0;
    }

    public bool IsEquals(ChestReward reward)
    {
        // Equality goes by id alone; type, thing and amount are not compared.
        return this.id.Equals(reward.id);
    }

    public string Serialize()
    {
        return string.Concat(new object[] { (int)this.type, "|", this.thingId, "|", this.amount, "|", this.id });
    }

    public string Title
    {
        get
        {
            if (this.type.Equals(ChestRewardType.Thing))
            {
                return SingletonMonoBehaviour<ThingsManager>.Instance.GetThingName(this.thingId);
            }
            if (this.type.Equals(ChestRewardType.Gold) || this.type.Equals(ChestRewardType.Rune))
            {
                // Gold and rune rewards show their amount, so an amount of 50 gives "+50". Any
                // other type yields null.
                return "+" + this.amount;
            }
            return null;
        }
    }

    public string IconName
    {
        get
        {
            if (this.type.Equals(ChestRewardType.Thing))
            {
                return SingletonMonoBehaviour<ThingsManager>.Instance.GetThingIconName(this.thingId);
            }
            return null;
        }
    }

    public InventoryType ThingType
    {
        get
        {
            if (this.type.Equals(ChestRewardType.Thing))
            {
                return SingletonMonoBehaviour<ThingsManager>.Instance.GetThingType(this.thingId);
            }
            // Non-thing rewards report Active_weapons as their type.
            return InventoryType.Active_weapons;
        }
    }

    public bool ThingAvailableByLevel
    {
        get
        {
            // False for any non-thing reward or for an amount of zero or less. Otherwise it is
            // true when the thing's minimum hero level is at most the selected hero's level.
            return this.amount > 0 && this.type.Equals(ChestRewardType.Thing) && SingletonMonoBehaviour<ThingsManager>.Instance.GetMinHeroLeveForThingById(this.thingId) <= SingletonMonoBehaviour<PlayersManager>.Instance.GetHeroLevel(SelectHeroManager.SelectedHeroType);
        }
    }

    public bool ThingValidByHeroClass
    {
        get
        {
            return this.amount > 0 && this.type.Equals(ChestRewardType.Thing) && SingletonMonoBehaviour<ThingsManager>.Instance.IsValidHeroesForThing(this.thingId, SelectHeroManager.SelectedHeroType);
        }
    }

    public bool TryGetReward()
    {
        if (this.type.Equals(ChestRewardType.Gold) && this.amount > 0)
        {
            // The reason records the balance as read before crediting, together with the amount,
            // because arguments are evaluated before the call.
            SingletonMonoBehaviour<PlayersManager>.Instance.CreditGold(this.amount, new GetChestRewardReasonChange(SingletonMonoBehaviour<PlayersManager>.Instance.Gold, this.amount));
            return true;
        }
        if (this.type.Equals(ChestRewardType.Rune) && this.amount > 0)
        {
            SingletonMonoBehaviour<PlayersManager>.Instance.CreditRune(this.amount, new GetChestRewardReasonChange(SingletonMonoBehaviour<PlayersManager>.Instance.Rune, this.amount));
            return true;
        }
        // A thing reward credits nothing here and only returns true. An amount of zero or less
        // returns false for every type.
        return this.type.Equals(ChestRewardType.Thing) && this.amount > 0;
    }

    private class GetChestRewardReasonChange : ReasonChange
    {
        public GetChestRewardReasonChange(int currentValue, int changeAmount)
            : base(currentValue, changeAmount)
        {
        }

        public override string Serialize
        {
            get
            {
                // Prefixes the runtime type name to the base reason text, joined by a comma.
                return this.GetType() + "," + base.Serialize;
            }
        }
    }
}
