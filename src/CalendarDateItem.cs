/*
 * On click, passes the text of the first Text found on this date cell or its children to the
 * assigned calendar controller.
 */
using UnityEngine;
using UnityEngine.UI;

public class CalendarDateItem : MonoBehaviour
{
    public CalendarController cal;

    public void OnDateItemClick()
    {
        cal.OnDateItemClick(gameObject.GetComponentInChildren<Text>().text);
    }
}
