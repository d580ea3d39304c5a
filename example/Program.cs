// Starts the game: loads the Menu, then reads typed lines until input ends. After each line the
// frames run until fades, blinks and scene loads are over, and the screen is printed.
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions.ColorPicker;

public static class Program
{
    /// <summary>
    /// The Menu is built and its first frames run before the first screen is printed. A line that
    /// Run rejects prints only its reason and runs no frames, so the screen is printed again only
    /// after a command that was carried out.
    /// </summary>
    public static void Main()
    {
        Scenes.Start();
        PrintScreen();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // RemoveEmptyEntries turns "click  Play" with two spaces into two words, and a blank
            // line gives none and is skipped.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            string answer = Run(words);
            if (answer != null)
            {
                Console.WriteLine(answer);
                continue;
            }
            Scenes.RunFrames();
            PrintScreen();
        }
    }

    // Null when the line was carried out, else what is wrong with it.
    static string Run(string[] words)
    {
        float value;
        int place;
        switch (words[0])
        {
            case "click" when words.Length == 2:
                return Scenes.Click(words[1]) ? null : words[1] + " cannot be clicked";
            // The value is parsed in invariant culture, so "0.5" works on any locale while "0,5"
            // fails and falls to the default message.
            case "slide" when words.Length == 3 && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out value):
                return Scenes.Slide(words[1], value) ? null : "no slider " + words[1] + " is shown";
            // Only exactly six hex digits pass, so Helper.StringToColor's two-character substrings
            // and hex parses always have valid input.
            case "pick" when words.Length == 3 && Regex.IsMatch(words[2], "^[0-9A-Fa-f]{6}$"):
                return Scenes.Pick(words[1], words[2]) ? null : "no colour picker " + words[1] + " is shown";
            // Places outside 1 to 4 get the default usage message, not "no race is on".
            case "finish" when words.Length == 2 && int.TryParse(words[1], out place) && place >= 1 && place <= 4:
                return Scenes.Finish(place) ? null : "no race is on";
            default:
                return "unknown line; try: click NAME, slide NAME VALUE, pick NAME RRGGBB, finish PLACE (1-4)";
        }
    }

    static void PrintScreen()
    {
        string scene = SceneManager.GetActiveScene().name;
        // vehicles is set only by BuildMenu, and a destroyed Transform compares equal to null, so
        // a live holder means the Menu is up and otherwise the track's fields are read.
        if (Scenes.vehicles != null)
        {
            // First throws unless one of the six screens is active.
            GameObject screen = Scenes.screens.First(s => s.activeSelf);
            Console.WriteLine("== " + scene + ": " + screen.name + " ==");
        }
        else
        {
            Console.WriteLine("== " + scene + " ==");
        }
        Console.WriteLine("money " + SaveSystem.GetCurrentMoney() + ", fuel " + SaveSystem.GetCurrentFuel() + ", level " + SaveSystem.GetCurrentLevel() + ", races " + SaveSystem.GetNumberOfRaces());
        if (Scenes.vehicles != null)
        {
            // selectedVehicle is zero-based and printed one-based, so index 0 shows as "car 1".
            Console.WriteLine("car " + (Data.selectedVehicle + 1) + ": " + Look(Scenes.vehicles.GetChild(Data.selectedVehicle).GetComponent<VehicleBuilder>()));
        }
        else
        {
            Console.WriteLine("player's car MaxSpeed " + Number(Scenes.playerCar.GetComponent<CarController>().MaxSpeed) + "; AI car: " + Look(Scenes.aiCar));
            Console.WriteLine("speedIncrease " + Number(Scenes.gameStart.speedIncrease) + ", DifficultyChoise " + PlayerPrefs.GetInt("DifficultyChoise", 0));
        }
        // activeInHierarchy leaves out texts on hidden screens and closed dialog panels, as they
        // are not on screen.
        foreach (Text text in Scenes.All<Text>().Where(t => t.gameObject.activeInHierarchy))
        {
            Console.WriteLine(text.name + ": " + text.text.Replace("\n", " "));
        }
        foreach (Slider slider in Scenes.All<Slider>().Where(s => s.gameObject.activeInHierarchy))
        {
            Console.WriteLine("slider " + slider.name + ": " + Number(slider.value));
        }
        foreach (ColorPickerControl picker in Scenes.All<ColorPickerControl>().Where(p => p.gameObject.activeInHierarchy))
        {
            Console.WriteLine("picker " + picker.name + ": " + Helper.ColorToString(picker.CurrentColor, false));
        }
        // Buttons must be both active and enabled, the same test Scenes.Click uses, so only
        // clickable names are listed.
        Console.WriteLine("buttons: " + string.Join(", ", Scenes.All<Button>().Where(b => b.gameObject.activeInHierarchy && b.enabled).Select(b => b.name)));
    }

    // Paint, shown rim style and its colour, window tint, underglow.
    static string Look(VehicleBuilder car)
    {
        // FindIndex gives the shown rim style on the front-left wheel, or -1 when none is shown,
        // which prints as "rims 0 -".
        int rims = car.rimsFL.FindIndex(rim => rim.gameObject.activeSelf);
        string rimsColor = rims < 0 ? "-" : Color(car.rimsFL[rims].GetComponent<MeshRenderer>().materials[0].color);
        // Each Find returns null for a missing child and the next call then throws; BuildCar makes
        // exactly this Body/body/underglow path.
        bool glow = car.transform.Find("Body").Find("body").Find("underglow").gameObject.activeSelf;
        return "paint " + Color(car.materialBody.GetColor("_DiffuseColor")) + ", rims " + (rims + 1) + " " + rimsColor
            + ", tint " + Number(car.materialWindows.GetFloat("_Transparency"))
            + ", underglow " + (glow ? "shown " : "hidden ") + Color(car.materialUnderglow.GetColor("_EmisColor"));
    }

    /// <summary>
    /// Helper writes only R, G and B, so alpha never shows; opaque red prints "FF0000".
    /// </summary>
    static string Color(UnityEngine.Color color)
    {
        return Helper.ColorToString(color, false);
    }

    static string Number(float value)
    {
        // Two decimals in invariant culture: 0.5 prints "0.50" and 1 prints "1.00" on any locale.
        return value.ToString("0.00", CultureInfo.InvariantCulture);
    }
}
