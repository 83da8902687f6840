// Stand-in for Unity's UI event system (UnityEngine.EventSystems): UIBehaviour, the base of UI components. Not Unity's code.
namespace UnityEngine.EventSystems
{
    // The messages are virtual so that UI classes (and the game's) can override them; the engine finds them by name.
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }

        public virtual bool IsActive() => isActiveAndEnabled;
        public bool IsDestroyed() => this == null;
    }
}
