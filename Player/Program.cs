// The start: does Unity's part for src/. It loads the assets, registers the scenes, loads scene 0,
// runs the frames in real time and takes the user's commands (see Commands.cs) from standard input;
// the end of input, or Application.Quit, ends it.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.Register(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Assets"));
        Engine.LoadScene(Engine.AddressOf(0));
        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        var resume = DateTime.MinValue;
        Engine.Run(() =>
        {
            while (DateTime.Now >= resume)
            {
                if (lines.IsCompleted) return true;
                if (!lines.TryTake(out var line)) return false;
                try { resume = DateTime.Now.AddSeconds(Commands.Execute(line)); }
                catch (Exception e) { Console.WriteLine("! " + (e.InnerException ?? e).Message); }
            }
            return false;
        });
    }
}
