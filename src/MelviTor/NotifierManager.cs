/*
 * SetNotifier looks a key up among Notices, shows its message and sets hideAt. Update hides the
 * text once that time passes, so a new message restarts the countdown. instance points at the
 * last-awakened object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace MelviTor
{
    /// <summary>
    /// Shows the message kept under a key on NoticeText for ShowTime seconds.
    /// </summary>
    public class NotifierManager : MonoBehaviour
    {
        public static NotifierManager instance;
        public Text NoticeText;
        public Notice[] Notices;
        public float ShowTime = 3f;
        private float hideAt;

        [Serializable]
        public class Notice
        {
            public string Key;
            public string Message;
        }

        private void Awake()
        {
            instance = this;
        }

        public void SetNotifier(string key)
        {
            foreach (Notice notice in Notices)
            {
                // Every notice is checked, so with duplicate keys the last match is the one shown.
                // An unknown key changes nothing.
                if (notice.Key == key)
                {
                    NoticeText.text = notice.Message;
                    NoticeText.gameObject.SetActive(true);
                    hideAt = Time.time + ShowTime;
                }
            }
        }

        private void Update()
        {
            if (NoticeText.gameObject.activeSelf && Time.time >= hideAt)
            {
                NoticeText.gameObject.SetActive(false);
            }
        }
    }
}
