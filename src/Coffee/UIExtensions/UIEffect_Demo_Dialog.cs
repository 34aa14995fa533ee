/*
 * Dialog helper: Open shows the object, Close only triggers the close animation, and Closed hides
 * the object.
 */
using UnityEngine;

namespace Coffee.UIExtensions
{
    public class UIEffect_Demo_Dialog : MonoBehaviour
    {
        [SerializeField] Animator m_Animator;

        public void Open()
        {
            gameObject.SetActive(true);
        }

        public void Close()
        {
            m_Animator.SetTrigger("Close");
        }

        public void Closed()
        {
            gameObject.SetActive(false);
        }
    }
}
