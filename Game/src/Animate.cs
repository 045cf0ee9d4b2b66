/*
 * A single action node that starts an animation on the owning mind's animator when the node
 * begins, and counts as finished on its first tick. Clone, Serialize and Deserialize carry the
 * chosen animation along with the common node fields. Serialize writes it as an integer under
 * "animation", and Deserialize reads it back under the same key.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Вызывает анимацию у игрового объекта.
/// </summary>
public class Animate : Node
{
    /// <summary>
    /// Animation to start. Only Attack and Death cause an animator call. Idle, the default, and Run
    /// leave the animator untouched.
    /// </summary>
    public Animations animation = Animations.Idle;

    public Animate()
    {
        name = "Animate. " + Id;
    }

    /// <summary>
    /// The animation is started before the base start logic runs, so it fires once per activation
    /// and never from In.
    /// </summary>
    public override void StartAction(Mind mind)
    {
        PlayAnimation(mind);
        base.StartAction(mind);
    }

    /// <summary>
    /// Основное действие класса.
    /// </summary>
    public override NodeActionResult In(Mind mind)
    {
        // There is no waiting for the animation to end. Success is set and returned on every call.
        state = NodeActionResult.Success;
        return state;
    }

    /// <summary>
    /// Запускает анимацию.
    /// </summary>
    private void PlayAnimation(Mind mind)
    {
        switch(animation)
        {
            // Attack is always requested with the default attack type.
            case Animations.Attack: mind.Animator.Attack(AttackTypeEnum.Default);
                break;
            case Animations.Death: mind.Animator.Death();
                break;
            case Animations.Idle:
                break;
            case Animations.Run:
                break;
        }
    }

    /// <summary>
    /// Создает копию узла.
    /// </summary>
    public override Node Clone()
    {
        Animate animateCopy = new Animate();
        CopyTo(animateCopy);

        animateCopy.animation = animation;

        return animateCopy;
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
        // Child ids are joined with '+'. Each id gets a trailing '+', and the last one is trimmed
        // off. A node with no children writes no "childs" key.
        foreach (Node child in childs)
        {
            childsId += child.Id + '+';
        }
        if (!childsId.IsNullOrEmpty())
            data.Add("childs", (childsId.TrimEnd('+')));

        data.Add("animation", (int)animation);

        return SimpleJson.SimpleJson.SerializeObject(data);
    }

    /// <summary>
    /// Десериализация узла.
    /// </summary>
    /// <param name="data">JSON объект.</param>
    /// <returns></returns>
    public static Animate Deserialize(Dictionary<string, object> data)
    {
        Animate node = new Animate();

        // A missing key falls back to an empty name, NoRepeat or Idle. A missing "nodeId" leaves
        // the id set up by the constructor. Only these four keys are read back.
        node.name = data.ContainsKey("nodeName") ? data["nodeName"].ToString() : string.Empty;     // название узла
        node.repeat = data.ContainsKey("repeatType") ? (RepeatType)Convert.ToInt32(data["repeatType"]) : RepeatType.NoRepeat;  // тип повторения

        if (data.ContainsKey("nodeId"))
        {
            node.id = data["nodeId"].ToString();
        }

        // присовение необходимых данных
        node.animation = data.ContainsKey("animation") ? (Animations)Convert.ToInt32(data["animation"]) : Animations.Idle;

        return node;
    }
}
