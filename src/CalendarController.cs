/*
 * Builds one day item per day of the shown month under _itemContent and rebuilds the grid whenever
 * the month changes. A picked day is written into the Text given to ShowCalendar, so ShowCalendar
 * must run before a pick to set the target. The panel starts built for the current month but
 * hidden.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The date picker: one CalendarDateItem per day of the shown month, with month back and forward.
/// A picked day is written into the target text as d-M-yyyy and the panel hides.
/// </summary>
public class CalendarController : MonoBehaviour
{
    public static CalendarController Inst;

    public GameObject _calendarPanel;
    public Text _yearNumText;
    public Text _monthNumText;
    public GameObject _item;
    public Transform _itemContent;

    private List<GameObject> _dateItems = new List<GameObject>();
    /// <summary>
    /// Only the month and year are used. AddMonths keeps the date valid, so 31 January plus one
    /// month gives 28 or 29 February.
    /// </summary>
    private DateTime _dateTime;
    private Text _target;

    void Awake()
    {
        Inst = this;
    }

    void Start()
    {
        _dateTime = DateTime.Now;
        CreateCalendar();
        _calendarPanel.SetActive(false);
    }

    void CreateCalendar()
    {
        // Removes the previous month's items first; without this, each rebuild would add its days
        // after the old ones.
        for (int i = 0; i < _dateItems.Count; i++)
        {
            Destroy(_dateItems[i]);
        }
        _dateItems.Clear();

        _yearNumText.text = _dateTime.Year.ToString();
        // MMMM gives the full month name in the current culture.
        _monthNumText.text = _dateTime.ToString("MMMM");
        // The item count follows the month's length: 28 or 29 for February, 31 for March.
        for (int day = 1; day <= DateTime.DaysInMonth(_dateTime.Year, _dateTime.Month); day++)
        {
            GameObject item = Instantiate(_item, _itemContent);
            item.GetComponentInChildren<Text>().text = day.ToString();
            // Each item gets a reference back to this controller.
            item.GetComponent<CalendarDateItem>().cal = this;
            _dateItems.Add(item);
        }
    }

    public void MonthPrev()
    {
        _dateTime = _dateTime.AddMonths(-1);
        CreateCalendar();
    }

    public void MonthNext()
    {
        _dateTime = _dateTime.AddMonths(1);
        CreateCalendar();
    }

    public void ShowCalendar(Text target)
    {
        _target = target;
        _calendarPanel.SetActive(true);
    }

    public void OnDateItemClick(string day)
    {
        // The month and year come from the shown month, not today, with no leading zero: day "5"
        // in March prints as 5-3-year.
        _target.text = day + "-" + _dateTime.Month + "-" + _dateTime.Year;
        _calendarPanel.SetActive(false);
    }
}
