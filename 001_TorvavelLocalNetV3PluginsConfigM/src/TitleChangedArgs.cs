/*
 * Event data that carries one title string, set once at construction and only readable afterwards.
 */
using System;

namespace Torvavel.LocalNetV3.Plugins.ConfigModule
{
    [Serializable]
    public class TitleChangedArgs : EventArgs
    {
        private readonly string title;

        public TitleChangedArgs(string title)
        {
            // Stored as given, with no null check.
            this.title = title;
        }

        public string Title
        {
            get { return title; }
        }
    }
}
