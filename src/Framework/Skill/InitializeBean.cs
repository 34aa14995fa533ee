/*
 * Holds three serialized references and defines no methods, so it has no runtime behavior of its
 * own.
 */
namespace Framework.Skill
{
    using Framework.AI;
    using Framework.Tasks;
    using UnityEngine;

    public class InitializeBean : MonoBehaviour
    {
        [SerializeField]
        private GameObject _beanPrefab;
        [SerializeField]
        private GameObject _beanPath;
        [SerializeField]
        private Transform _beanStartingPlace;

        public InitializeBean()
        {
        }
    }
}
