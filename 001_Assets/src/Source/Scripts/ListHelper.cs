/*
 * Returns the first index of an amountShown-row window that keeps position plus offset in view,
 * clamped so the window ends no later than the last index.
 */
using UnityEngine;

public static class ListHelper {
    public static int GetStartIndex(int amountShown, int position, int total, int offset = 2)
    {
        if (position >= amountShown)
        {
            var startPos = position + offset;
            startPos -= Mathf.Max(startPos + 1 - total, 0);
            return startPos - amountShown + 1;
        }
        
        return 0;
    }


}
