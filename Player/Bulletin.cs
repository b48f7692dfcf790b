using Aptitude;
using UnityEngine;

namespace Player
{
    // The bulletin ticker of the lobby: a CanvasGroup (shown or hidden) and the scrolling text.
    public static class Bulletin
    {
        public static void Build(GameObject canvas, UIManager ui)
        {
            var go = Ui.Child(ui.frontPanel != null ? ui.frontPanel : canvas, "Bulletin");
            go.AddComponent<CanvasGroup>();
            var bulletin = go.AddComponent<BulletinController>();
            bulletin.text = Ui.Text(go, "BulletinText");
            bulletin.text.rectTransform.sizeDelta = new Vector2(1200, 40);
        }
    }
}
