// Stand-in for Unity: UI text and the event system's raycast.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.UI
{
    /// <summary>
    /// Imitates Unity UI text and pointer raycasts; preferred sizes come from character and line
    /// counts times fontSize, not from font glyphs as in Unity.
    /// </summary>
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
        public int fontSize = 14;

        public float preferredWidth => text.Length * fontSize / 2f;
        public float preferredHeight => text.Split('\n').Length * fontSize;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current => Object.FindObjectOfType<EventSystem>();

        /// <summary>The active UI-layer objects with a Text whose RectTransform covers the pointer.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            foreach (Text text in Object.FindObjectsOfType<Text>())
            {
                Vector3 centre = text.transform.position;
                if (text.gameObject.layer == LayerMask.NameToLayer("UI") && text.transform is RectTransform rt
                    && Mathf.Abs(eventData.position.x - centre.x) <= rt.rect.width / 2f && Mathf.Abs(eventData.position.y - centre.y) <= rt.rect.height / 2f)
                    raycastResults.Add(new RaycastResult { gameObject = text.gameObject });
            }
        }
    }

    public class PointerEventData
    {
        public Vector3 position;

        public PointerEventData(EventSystem eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }
}
