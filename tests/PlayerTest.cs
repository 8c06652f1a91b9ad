using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts as a new install and plays through the example's typed commands.
public abstract class PlayerTest
{
    readonly StringWriter output = new StringWriter();
    readonly Scene scene;

    protected PlayerTest()
    {
        PlayerPrefs.DeleteAll();
        Billing.paid = false;
        Console.SetOut(output);
        scene = Scene.build();
    }

    // What the commands printed.
    protected string play(params string[] lines)
    {
        output.GetStringBuilder().Clear();
        Array.ForEach(lines, scene.run);
        return output.ToString();
    }

    protected static int count(string shown, string text) => shown.Split(text).Length - 1;
}
