// Stand-in for BoneLib's BoneMenu, the game's in-game menu: pages that keep the pages and toggles
// they create, so that the game's side can find a toggle by its label and press it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BoneLib.BoneMenu
{
    public class Page
    {
        public static Page Root { get; } = new Page { Name = "Root" };

        public string Name { get; private set; }
        public List<Page> Pages { get; } = new List<Page>();
        public List<BoolElement> Elements { get; } = new List<BoolElement>();

        public Page CreatePage(string name, Color color)
        {
            var page = new Page { Name = name };
            Pages.Add(page);
            return page;
        }

        public BoolElement CreateBool(string name, Color color, bool startingValue, Action<bool> callback)
        {
            var element = new BoolElement { ElementName = name, Value = startingValue, callback = callback };
            Elements.Add(element);
            return element;
        }
    }

    public class BoolElement
    {
        internal Action<bool> callback;

        public string ElementName { get; internal set; }
        public bool Value { get; internal set; }

        // A press flips the value and hands the new one to the callback.
        public void Press()
        {
            Value = !Value;
            callback(Value);
        }
    }
}
