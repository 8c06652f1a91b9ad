using System;

// The start: builds the scene, then runs the commands typed on standard input until it ends.
public static class Program
{
    public static void Main()
    {
        Scene scene = Scene.build();
        for (string line; (line = Console.ReadLine()) != null;)
        {
            scene.run(line);
        }
    }
}
