// Stand-in for GoKit, the tween library: a tween here animates nothing; it waits its duration,
// counted by frames, then runs its complete handler.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Empty in this stub, unlike GoKit's GoTweenConfig, which carries the properties to tween and
/// settings such as easing.
/// </summary>
public class GoTweenConfig
{
}

public class GoTween
{
    internal object target;
    internal float remain;
    internal Action<GoTween> onComplete;

    public GoTween setOnCompleteHandler(Action<GoTween> onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }
}

public class Go : MonoBehaviour
{
    static Go instance;

    readonly List<GoTween> tweens = new List<GoTween>();

    public static GoTween to(object target, float duration, GoTweenConfig config)
    {
        if (instance == null || !Engine.objects.Contains(instance.gameObject))
        {
            instance = new GameObject("Go").AddComponent<Go>();
        }
        GoTween tween = new GoTween { target = target, remain = duration };
        instance.tweens.Add(tween);
        return tween;
    }

    public static void killAllTweensWithTarget(object target) => instance?.tweens.RemoveAll(t => t.target == target);

    void Update()
    {
        foreach (GoTween tween in tweens.ToArray())
        {
            tween.remain -= Time.deltaTime;
            if (tween.remain <= 0f && tweens.Remove(tween))
            {
                tween.onComplete?.Invoke(tween);
            }
        }
    }
}
