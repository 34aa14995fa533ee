// Stand-in for Anti-Cheat Toolkit (CodeStage.AntiCheat.Detectors): the time-cheating detector is always present
// and its checks always finish without finding anything (LastError is NoError, which is also None).
using System.Collections;

namespace CodeStage.AntiCheat.Detectors
{
    public class TimeCheatingDetector
    {
        public enum ErrorKind
        {
            NoError = 0,
            None = 0,
            AlreadyCheckingForCheat = 15
        }

        private static readonly TimeCheatingDetector instance = new TimeCheatingDetector();

        public static TimeCheatingDetector Instance
        {
            get { return instance; }
        }

        public bool IsCheckingForCheat { get; private set; }

        public ErrorKind LastError { get; private set; }

        // One check: takes one frame (the caller's coroutine resumes on the next frame) and finds no cheating.
        public IEnumerator ForceCheckEnumerator()
        {
            if (IsCheckingForCheat)
            {
                LastError = ErrorKind.AlreadyCheckingForCheat;
                yield break;
            }
            IsCheckingForCheat = true;
            yield return null;
            LastError = ErrorKind.NoError;
            IsCheckingForCheat = false;
        }
    }
}
