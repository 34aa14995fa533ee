/*
 * Names one coroutine started by Timing.RunCoroutine. The default value names none.
 */
namespace TelraNor.Coroutine
{
    public struct CoroutineHandle
    {
        private readonly int _id;

        internal CoroutineHandle(int id)
        {
            _id = id;
        }

        internal int Id { get { return _id; } }
    }
}
