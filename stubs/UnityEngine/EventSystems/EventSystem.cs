// Stand-in for Unity's UI event system (UnityEngine.EventSystems): EventSystem (selection, UI raycasts) and BaseInputModule. Not Unity's code.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> s_EventSystems = new List<EventSystem>();
        private GameObject m_CurrentSelected;
        private bool m_SelectionGuard;

        public static EventSystem current => s_EventSystems.Count > 0 ? s_EventSystems[0] : null;

        public GameObject currentSelectedGameObject => m_CurrentSelected;
        public bool alreadySelecting => m_SelectionGuard;
        /// <summary>
        /// This stub gives the first BaseInputModule on the same object, while Unity gives the
        /// module the EventSystem activated during its update.
        /// </summary>
        public BaseInputModule currentInputModule => GetComponent<BaseInputModule>();

        protected override void OnEnable()
        {
            base.OnEnable();
            s_EventSystems.Add(this);
        }

        protected override void OnDisable()
        {
            s_EventSystems.Remove(this);
            base.OnDisable();
        }

        public void SetSelectedGameObject(GameObject selected) => SetSelectedGameObject(selected, null);

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (m_SelectionGuard)
            {
                Debug.LogError("Attempting to select " + selected + " while already selecting an object.");
                return;
            }
            m_SelectionGuard = true;
            if (selected != m_CurrentSelected)
            {
                pointer ??= new BaseEventData(this);
                ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.deselectHandler);
                m_CurrentSelected = selected;
                ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.selectHandler);
            }
            m_SelectionGuard = false;
        }

        // The active raycast-target graphics under eventData.position, topmost (drawn last) first.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            // Every Graphic in the scene is tested against its screen rect here; Unity asks each
            // active raycaster module and sorts with its comparer, which also weighs sorting
            // layer, depth and distance.
            raycastResults.Clear();
            var hits = new List<(Graphic graphic, int order, int index)>();
            int index = 0;
            foreach (var root in Engine.RootObjects)
                foreach (var graphic in root.GetComponentsInChildren<Graphic>())
                {
                    index++;
                    var canvas = graphic.canvas;
                    if (!graphic.raycastTarget || !graphic.IsActive() || canvas == null || !BlocksRaycasts(graphic.transform)) continue;
                    if (graphic.GetScreenRect().Contains(eventData.position)) hits.Add((graphic, canvas.sortingOrder, index));
                }
            hits.Sort((a, b) => a.order != b.order ? b.order.CompareTo(a.order) : b.index.CompareTo(a.index));
            foreach (var hit in hits)
                raycastResults.Add(new RaycastResult { gameObject = hit.graphic.gameObject, index = raycastResults.Count, sortingOrder = hit.order, screenPosition = eventData.position });
        }

        private static bool BlocksRaycasts(Transform t)
        {
            for (; t != null; t = t.parent)
                foreach (var group in t.GetComponents<CanvasGroup>())
                {
                    if (group.enabled && !group.blocksRaycasts) return false;
                    if (group.ignoreParentGroups) return true;
                }
            return true;
        }
    }

    public abstract class BaseInputModule : UIBehaviour
    {
    }
}
