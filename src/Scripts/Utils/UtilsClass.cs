using UnityEngine;
using UnityEngine.Events;

namespace Oblavia.Utils
{
    public static class UtilsClass
    {
        // true in chance percent of calls
        public static bool RandomChance(int chance)
        {
            return Random.Range(0, 100) < chance;
        }

        // fills current up to maximum over the given seconds, then calls onFull and starts again
        public static float ProgressBarLooping(float current, float maximum, float seconds, UnityEvent onFull)
        {
            current += maximum / seconds * Time.deltaTime;

            if (current >= maximum)
            {
                onFull.Invoke();
                current = 0;
            }

            return current;
        }
    }
}
