// Stands in for Android's android.app.Activity: Android itself doesn't run here, and the host
// that starts the activity (stubs/AndroidHost) sets its files folder and drives it.
using System;
using System.IO;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public class Activity : Context
    {
        private View _contentView;

        /// <summary>
        /// The view SetContentView put up, which the host draws and sends touches to.
        /// </summary>
        public View ContentView
        {
            get { return _contentView; }
        }

        public bool IsFinishing { get; private set; }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        /// <summary>
        /// What the host calls to start the activity.
        /// </summary>
        public void PerformCreate(Bundle savedInstanceState)
        {
            OnCreate(savedInstanceState);
        }

        public void SetContentView(View view)
        {
            _contentView = view;
        }

        public virtual bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            return false;
        }

        public virtual bool OnKeyUp(Keycode keyCode, KeyEvent e)
        {
            return false;
        }

        public bool DispatchKeyEvent(KeyEvent e)
        {
            return e.Action == KeyEventActions.Down ? OnKeyDown(e.KeyCode, e) : OnKeyUp(e.KeyCode, e);
        }

        public void Finish()
        {
            IsFinishing = true;
        }
    }
}
