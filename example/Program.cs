// The start: does the host's part that Unity's player would. It loads the main menu, clicks Play, runs
// the game at 60 frames a second pressing Jump, Slip and Fire1 at set times and prints once a second
// what a player would see; on game over it prints the kept score and clicks Retry; after 90 s of game
// time it presses Escape and clicks Quit on the menu, which ends the run.
using UnityEngine;
using UnityEngine.UI;

public static class Program {

    private const float frameTime = 1f / 60;
    private const float runTime = 90f;

    public static void Main() {
        Scenes.register();
        Engine.begin(0);
        Engine.frame(frameTime);
        GameObject.Find("MainMenu").GetComponent<UIMainMenuScript>().onPlayClicked();

        int frames = 0;
        bool leaving = false;
        while (!Engine.quit) {
            int level = Application.loadedLevel;
            if (level == 0 && leaving) {
                GameObject.Find("MainMenu").GetComponent<UIMainMenuScript>().onQuitClicked();
            }
            else if (level == 2) {
                Engine.frame(frameTime);
                System.Console.WriteLine("game over, score " + text("ScoreText") + ": Retry");
                GameObject.Find("GameOver").GetComponent<UIGameOverScript>().onRetryClicked();
            }
            else if (level == 1 && Time.time >= runTime && !leaving) {
                leaving = true;
                Engine.release(KeyCode.Escape);
            }
            else if (level == 1) {
                pressAt(frames);
            }
            Engine.frame(frameTime);
            frames++;
            if (frames % 60 == 0 && Application.loadedLevel == 1) {
                report();
            }
        }
        System.Console.WriteLine("quit at " + Time.time.ToString("F1") + " s of game time");
    }

    // A jump every 1.5 s with a second jump in the air every other time, a slip every 4 s (a slide
    // on the ground, a sky surf in the air) and a shot every 0.5 s.
    private static void pressAt(int frame) {
        if (frame % 90 == 0 || frame % 180 == 20) {
            Engine.press("Jump");
        }
        if (frame % 240 == 130) {
            Engine.press("Slip");
        }
        if (frame % 30 == 15) {
            Engine.press("Fire1");
        }
    }

    private static void report() {
        GameObject character = GameObject.Find("Character");
        string where = character ? character.transform.position.x.ToString("F2") + " y=" + character.transform.position.y.ToString("F2") : "- y=-";
        string health = character ? character.GetComponent<PlayerHealth>().health.ToString() : "-";
        System.Console.WriteLine("t=" + Time.time.ToString("F1") + "s x=" + where + " score=" + text("ScoreText")
            + " health=" + health + " level=" + text("LevelText") + " enemies=" + GameObject.FindGameObjectsWithTag("Enemy").Length);
    }

    private static string text(string name) {
        return GameObject.Find(name).GetComponent<Text>().text;
    }
}
