// Stand-in for FairyGUI's Controller (named pages) and Transition (completes after its duration on the frame loop).
using System;
using System.Collections.Generic;
using System.Linq;
using FairyGUI.Utils;
using UnityEngine;

namespace FairyGUI
{
    public delegate void PlayCompleteCallback();

    public class Controller
    {
        public string name;
        public EventListener onChanged { get; }
        private readonly List<string> _pages;
        private int _selectedIndex;

        /// <summary>
        /// This stub starts every controller at index 0, where FairyGUI takes the initially
        /// selected page from the package.
        /// </summary>
        internal Controller(XML xml)
        {
            name = xml.GetAttribute("name");
            _pages = xml.GetAttribute("pages", "").Split(',', StringSplitOptions.RemoveEmptyEntries).ToList();
            onChanged = new EventListener(this);
        }

        public int selectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                if (_selectedIndex != value)
                {
                    SetSelectedIndex(value);
                    onChanged.Call();
                }
            }
        }

        public string selectedPage
        {
            get { return _selectedIndex < 0 ? null : _pages[_selectedIndex]; }
            set
            {
                // Here and in SetSelectedPage, an unknown page only logs an error and keeps the
                // selection, where FairyGUI selects index 0 instead.
                if (HasPage(value))
                {
                    selectedIndex = _pages.IndexOf(value);
                }
            }
        }

        public void SetSelectedPage(string name)
        {
            if (HasPage(name))
            {
                SetSelectedIndex(_pages.IndexOf(name));
            }
        }

        internal void SetSelectedIndex(int value)
        {
            if (value < -1 || value >= _pages.Count)
            {
                throw new ArgumentException("Invalid selected index " + value + " of controller " + this.name);
            }
            _selectedIndex = value;
        }

        private bool HasPage(string name)
        {
            if (!_pages.Contains(name))
            {
                Debug.LogError("FairyGUI: controller " + this.name + " has no page " + name);
            }
            return _pages.Contains(name);
        }
    }

    public class Transition
    {
        public bool playing { get; private set; }
        private readonly float _duration;
        private float _elapsed;
        private PlayCompleteCallback _onComplete;

        /// <summary>
        /// Reads only a duration and changes no property when played, where FairyGUI's Transition
        /// animates the items it targets.
        /// </summary>
        internal Transition(XML xml)
        {
            _duration = xml.GetAttributeFloat("duration");
        }

        public void Play()
        {
            Play(null);
        }

        public void Play(PlayCompleteCallback onComplete)
        {
            _onComplete = onComplete;
            _elapsed = 0;
            playing = true;
            if (!Stage.inst._transitions.Contains(this))
            {
                Stage.inst._transitions.Add(this);
            }
        }

        public void Stop()
        {
            playing = false;
            _onComplete = null;
        }

        internal bool Update(float dt)
        {
            _elapsed += dt;
            if (playing && _elapsed >= _duration)
            {
                playing = false;
                PlayCompleteCallback callback = _onComplete;
                _onComplete = null;
                callback?.Invoke();
            }
            return playing;
        }
    }
}
