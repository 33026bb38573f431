// Stand-in for Yarn Spinner for Unity (namespace Yarn.Unity): the runner's state and events only;
// a node's lines are Yarn assets and are not written, so a dialogue runs until Stop().
using UnityEngine;
using UnityEngine.Events;

namespace Yarn.Unity
{
    public class DialogueRunner : MonoBehaviour
    {
        public UnityEvent onDialogueStart = new UnityEvent();
        public UnityEvent onDialogueComplete = new UnityEvent();
        public bool IsDialogueRunning { get; private set; }

        public void StartDialogue(string startNode)
        {
            Debug.Log("Dialogue lancé : " + startNode);
            IsDialogueRunning = true;
            onDialogueStart.Invoke();
        }

        /// <summary>The player reaches the end of the running dialogue.</summary>
        public void Stop()
        {
            if (!IsDialogueRunning)
                return;
            IsDialogueRunning = false;
            Debug.Log("Dialogue terminé");
            onDialogueComplete.Invoke();
        }
    }
}
