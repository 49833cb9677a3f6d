using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Runs the level on lines typed on standard input: the keys held ('D+Space', '-' for none), then how
/// many frames to hold them. After each line it prints what a player would see and hear.
/// </summary>
public static class Program
{
    public static void Main()
    {
        var level = new Level();
        string line;
        while (!level.quit && (line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            int frames = 1;
            try
            {
                if (words.Length == 0 || words.Length > 2 || words.Length == 2 && !int.TryParse(words[1], out frames)) throw new FormatException();
                Level.Keys(words[0]);
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException)
            {
                Console.WriteLine("cannot read '" + line + "': keys as KeyCode names joined by '+' or '-', then frames");
                continue;
            }
            level.Run(words[0], frames);
            Print(level);
        }
        if (level.quit) Console.WriteLine("quit");
    }

    static void Print(Level level)
    {
        Console.WriteLine("time " + Time.time.ToString("F2"));
        Console.WriteLine("player " + Character(level.player.transform, level.playerGFX) + (Level.Get<bool>(level.player, "isGrounded") ? " grounded" : " in the air")
            + " health " + level.player.stats.health.ToString("F1"));
        var enemy = level.enemy;
        if (enemy) Console.WriteLine("enemy  " + Character(enemy.transfPhys, enemy.transfGFX) + " health " + Level.Get<EntityStats>(enemy, "stats").health.ToString("F1"));
        Console.WriteLine("camera " + level.camera.position);
        Console.WriteLine("ui     coins '" + level.coinText.text + "' life " + string.Join(" ", level.lifeSlots.Select(s =>
            !s.gameObject.activeSelf ? "hidden" : s.sprite == null ? "-" : s.sprite.name == "SlotFull" ? "full" : "empty"))
            + " game over " + (level.gameOver.gameObject.activeInHierarchy ? level.gameOver.alpha.ToString("F2") : "hidden")
            + " chest panel " + (level.chestPanel.activeSelf ? "shown" : "hidden"));
        Console.WriteLine("world  sorting " + string.Join(" ", level.playerLimbs.Select(l => l.sortingOrder)) + " rock " + level.rock.sortingOrder
            + " | tiles " + string.Join(" ", level.tiles.Select(t => t.transform.localPosition.x.ToString("F2")))
            + " | butterfly " + level.butterflyWings.position + " " + level.butterflyWings.GetComponent<SpriteRenderer>().sprite.name
            + " | level " + level.levelPhysics.eulerAngles + " crate " + level.crate.position);
        foreach (var effect in UnityEngine.Object.FindObjectsOfType<SpriteEffect>())
            Console.WriteLine("effect " + effect.name + " " + effect.sr.color + " tilt " + effect.transform.localEulerAngles.z.ToString("F1"));
        Console.WriteLine("heard  " + string.Join(", ", level.heard));
        Console.WriteLine("seen   " + string.Join(", ", level.seen));
        level.heard.Clear();
        level.seen.Clear();
    }

    static string Character(Transform phys, Transform gfx)
    {
        var animator = gfx.GetComponent<Animator>();
        var state = string.Join(" ", animator.parameters.OrderBy(p => p.Key).Select(p => p.Key + "=" + p.Value));
        animator.ResetTrigger("Attack");
        return phys.position + " screen " + gfx.position + " facing " + (gfx.eulerAngles.y == 180 ? "left" : "right")
            + " " + gfx.eulerAngles + " [" + state + "]";
    }
}
