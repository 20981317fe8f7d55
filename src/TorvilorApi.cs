/*
 * Static pass-through that plays UI impact feedback through WJUtils, with type defaulting to 1.
 */
using UnityEngine;

public class TorvilorApi
{
    public static void PlayUIImpactFeedback(int type = 1)
    {
        WJUtils.PlayUIImpactFeedback(type);
    }

}
