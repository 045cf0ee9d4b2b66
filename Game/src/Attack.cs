/*
 * A node that picks a target from a list stored in the mind's memory and hands it to the avatar as
 * its attack target. The memory key is set through aimName, which Clone, Serialize and Deserialize
 * carry along with the common node fields. In finishes with Success when there is nothing to
 * attack. It reports Running only while the avatar refuses the chosen target.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Выбор и атака цели.
/// </summary>
public class Attack : Node
{
    /// <summary>
    /// Имя ключа в Memory для поиска целей.
    /// </summary>
    public string aimName = string.Empty;

    public Attack()
    {
        name = "Attack. " + Id;
    }

    /// <summary>
    /// Ищет и атакует цель.
    /// </summary>
    public override NodeActionResult In(Mind mind)
    {
        // The list is looked up under aimName on every tick, so changes to memory between ticks
        // are picked up.
        var targets = mind.Memory.GetItem<List<GamePerson>>(aimName);

        // No list under the key counts as finished rather than failed. The same holds when the
        // avatar finds no usable target.
        if (Helper.IsNulOrDefault(targets))
        {
            state = NodeActionResult.Success;
            return state;
        }

        // The avatar picks which of the listed persons to attack.
        var target = mind.Avatar.GetAttackTarget(targets);

        if (target == null)
        {
            state = NodeActionResult.Success;
            return state;
        }

        // назначает цель аватару
        if (mind.Avatar.SetAttackTarget(target))
        {
            state = NodeActionResult.Success;
        }
        else
            state = NodeActionResult.Running;
        return state;
    }

    /// <summary>
    /// Завершает действие.
    /// </summary>
    public override void StopAction(Mind mind)
    {
        // Stopping marks the node as succeeded before the base stop logic runs, even while it was
        // still Running.
        state = NodeActionResult.Success;
        base.StopAction(mind);
    }

    /// <summary>
    /// Создает копию узла.
    /// </summary>
    public override Node Clone()
    {
        Attack attackCopy = new Attack();
        CopyTo(attackCopy);

        // Only aimName is copied here by hand. Everything else comes through CopyTo.
        attackCopy.aimName = aimName;

        return attackCopy;
    }

    /// <summary>
    /// Сериализация объекта.
    /// </summary>
    /// <returns>Строка.</returns>
    public override string Serialize()
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("nodeType", GetType().ToString());
        data.Add("nodeName", name);
        data.Add("repeatType", (int)repeat);
        data.Add("nodeId", Id);

        // потомки
        string childsId = string.Empty;
        // Children are written as '+'-joined ids, with the trailing '+' trimmed off. With no
        // children, the "childs" key is left out.
        foreach (Node child in childs)
        {
            childsId += child.Id + '+';
        }
        if (!childsId.IsNullOrEmpty())
            data.Add("childs", (childsId.TrimEnd('+')));

        data.Add("aimName", aimName);

        return SimpleJson.SimpleJson.SerializeObject(data);
    }

    /// <summary>
    /// Десериализация узла.
    /// </summary>
    /// <param name="data">JSON объект.</param>
    /// <returns></returns>
    public static Attack Deserialize(Dictionary<string, object> data)
    {
        Attack node = new Attack();

        node.name = data.ContainsKey("nodeName") ? data["nodeName"].ToString() : string.Empty;     // название узла
        node.repeat = data.ContainsKey("repeatType") ? (RepeatType)Convert.ToInt32(data["repeatType"]) : RepeatType.NoRepeat;  // тип повторения

        if (data.ContainsKey("nodeId"))
        {
            node.id = data["nodeId"].ToString();
        }

        // присовение необходимых данных
        node.aimName = data.ContainsKey("aimName") ? data["aimName"].ToString() : string.Empty;

        return node;
    }
}
