// The typed commands and the printed screen of the example (see README).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    /// <summary>type TEXT, click NAME or item N; anything else is refused with a message.</summary>
    public static void Command(string line)
    {
        // Split with a count of 2 keeps everything after the first space as one argument, so "type
        // two words" sets the field to "two words". A bare "type" gives an empty argument.
        string[] words = line.Trim().Split(' ', 2);
        string argument = words.Length > 1 ? words[1].Trim() : "";
        // Each branch needs its whole condition to hold, or the line falls through to the refusal.
        // "type" fills the first active InputField in hierarchy order. "click" needs an active,
        // interactable button of that exact name with an entry in Scenes.Clicks, so item buttons
        // are reached only through "item N", which counts from 1. Guard logs a handler's exception
        // instead of ending the loop.
        if (words[0] == "type" && UnityEngine.Object.FindObjectOfType<InputField>() is InputField field && field != null)
            field.text = argument;
        else if (words[0] == "click" && UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.gameObject.name == argument && b.interactable) is Button button
            && Scenes.Clicks.TryGetValue(button, out Action onClick))
            EngineHost.Guard(onClick);
        else if (words[0] == "item" && int.TryParse(argument, out int number) && number >= 1 && number <= ShownItems().Length)
            EngineHost.Guard(ShownItems()[number - 1].OnClick);
        else
            Console.WriteLine("Refused: " + line + " (no such active, interactable button, shown item or input field)");
    }

    /// <summary>The inventory items that can be clicked: the first 20 in the bag, then the equipped ones.</summary>
    public static Item[] ShownItems() => UnityEngine.Object.FindObjectsOfType<Item>().Where(item => item.GetComponent<Button>().interactable).ToArray();

    /// <summary>The texts, buttons, sliders and images of the active objects, in hierarchy order.</summary>
    public static string Screen()
    {
        StringBuilder screen = new StringBuilder();
        // Taken once, so every item printed carries the same number that "item N" picks from
        // ShownItems.
        Item[] items = ShownItems();
        foreach (GameObject root in EngineHost.Roots) Describe(root, 0, items, screen);
        return screen.ToString();
    }

    /// <summary>
    /// Walks depth first with two spaces of indent per level. An inactive object returns before its
    /// children, so a whole hidden subtree is left out.
    /// </summary>
    static void Describe(GameObject gameObject, int depth, Item[] items, StringBuilder screen)
    {
        if (!gameObject.activeSelf) return;
        List<string> parts = new List<string>();
        // An item outside the clickable list, such as one whose button is not interactable, shows
        // as "hidden item" with no number.
        if (gameObject.GetComponent<Item>() is Item item && item != null)
            parts.Add(Array.IndexOf(items, item) >= 0 ? "item " + (Array.IndexOf(items, item) + 1) + " " + item.ThisItemStats.Name : "hidden item");
        if (gameObject.GetComponent<Button>() is Button button && button != null)
            parts.Add(button.interactable ? "[button]" : "[button, not interactable]");
        // Windows line breaks become " / " so each object stays on one line of the screen.
        if (gameObject.GetComponent<Text>() is Text text && text != null)
            parts.Add("\"" + text.text.Replace("\r\n", " / ").Replace("\t", "") + "\"");
        if (gameObject.GetComponent<InputField>() is InputField field && field != null)
            parts.Add("input \"" + field.text + "\"");
        if (gameObject.GetComponent<Slider>() is Slider slider && slider != null)
            parts.Add(slider.value + "/" + slider.maxValue);
        if (gameObject.GetComponent<Image>() is Image image && image != null && image.enabled)
            parts.Add("image " + (image.sprite == null ? "none" : image.sprite.name) + (image.color == Color.red ? ", red" : ""));
        // An object with nothing to show is printed only when it has children, as a heading for
        // the indented lines below it.
        if (parts.Count > 0 || gameObject.transform.Cast<Transform>().Any())
            screen.AppendLine(new string(' ', 2 * depth) + gameObject.name + (parts.Count > 0 ? ": " + string.Join(" ", parts) : ""));
        foreach (Transform child in gameObject.transform) Describe(child.gameObject, depth + 1, items, screen);
    }
}
