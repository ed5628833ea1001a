/*
 * A date spinner around datePicker1. It keeps its own copy of the value in date, and in backup the
 * value before the last change, so Back can undo one step. Changes from the calendar, typed text,
 * the buttons and the mouse wheel update date and raise the bubbling ValueChanged event through
 * EventSet. The event carries 0 and 0 instead of dates, so handlers must read date or Value
 * themselves. SetRange is needed before use, since both bounds otherwise stay at
 * DateTime.MinValue.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ウエイト日誌;

public partial class DateSpin : UserControl
{
    public DateTime date;
    public DateTime dateMax;
    public DateTime dateMin;
    private DateTime? backup;

    public DateSpin()
    {
        InitializeComponent();
    }

    private void UserControl_Loaded(object sender, RoutedEventArgs e)
    {

    }

    public DateTime? Value
    {
        get { return datePicker1.SelectedDate; }
        set
        {
            // date follows first, so listeners of the raised event read the new value.
            date = value ?? date;
            datePicker1.SelectedDate = value;
            // A null value clears both the picker and backup, while date keeps its last value.
            backup = value;
        }
    }

    public string Text
    {
        get { return this.datePicker1.Text; }
        set
        {
            datePicker1.Text = value;
        }
    }

    // Declare a routed event
    public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent(
        "ValueChanged4", RoutingStrategy.Bubble,
        typeof(RoutedPropertyChangedEventHandler<int>), typeof(DateSpin));

    // Provide CLR accessors for the event
    public event RoutedPropertyChangedEventHandler<int> ValueChanged
    {
        add { AddHandler(ValueChangedEvent, value); }
        remove { RemoveHandler(ValueChangedEvent, value); }
    }


    public void EventSet()
    {
        RoutedPropertyChangedEventArgs<int> args
            = new RoutedPropertyChangedEventArgs<int>(0, 0, ValueChangedEvent);
        RaiseEvent(args);
    }


    public void SetRange(DateTime current, DateTime min, DateTime max)
    {
        dateMin = min;
        // These bounds limit the dates the calendar displays, and they are also the limits the
        // buttons and the wheel use. current itself is not checked against them.
        datePicker1.DisplayDateStart = dateMin;
        dateMax = max;
        datePicker1.DisplayDateEnd = dateMax;
        date = current;
        datePicker1.SelectedDate = date;
        backup = date;
    }

    public void Back()
    {
        // Only one level is kept: a second Back restores the same value again, because backup is
        // not changed here.
        date = backup ?? date;
        datePicker1.SelectedDate = backup;
    }

    public void FocusSet()
    {
        datePicker1.Focus();
    }

    private void errBeep()
    {
        // Two beeps at 1080 Hz, 100 ms each, signal that a bound was reached.
        Console.Beep(1080, 100);
        Console.Beep(1080, 100);
    }

    private void datePicker1_CalendarClosed(object sender, RoutedEventArgs e)
    {
        DateTime? dt = datePicker1.SelectedDate;
        if (dt == null) return;
        // Closing the calendar without picking a different day raises nothing.
        if (date == dt) return;
        backup = date;
        date = (DateTime)dt;
        EventSet();
    }

    private void datePicker1_KeyUp(object sender, KeyEventArgs e)
    {
        // Waits until at least 10 characters have been typed, the length of a yyyy/MM/dd date.
        // Text that doesn't parse in the current culture is ignored.
        if (datePicker1.Text.Length < 10) return;
        DateTime dt;
        if (!DateTime.TryParse(this.datePicker1.Text, out dt)) return;
        if (date == dt) return;
        backup = date;
        date = dt;
        datePicker1.SelectedDate = date;
        EventSet();
    }

    private void datePicker1_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
    {
        // Raised on every selection change of the picker, including changes made by SetRange,
        // Value and Back.
        EventSet();
    }

    /// <summary>
    /// The up button moves one day earlier, toward dateMin, while wheel-up moves later. A value
    /// past the bound is clamped first, and at the bound the button only beeps. With no date
    /// picked, the buttons and the wheel do nothing. Each step keeps the value before it for Back.
    /// </summary>
    private void NUDButtonUP_Click(object sender, RoutedEventArgs e)
    {
        DateTime? dt = datePicker1.SelectedDate;
        if (dt == null) return;
        if (dt < dateMin)
        {
            dt = dateMin;
            datePicker1.SelectedDate = dateMin;
        }
        if (dt == dateMin)
        {
            errBeep();
            return;
        }
        backup = dt;
        date = (DateTime)dt;
        date = date.AddDays(-1);
        datePicker1.SelectedDate = date;
        EventSet();
    }
    private void NUDButtonDown_Click(object sender, RoutedEventArgs e)
    {
        DateTime? dt = datePicker1.SelectedDate;
        if (dt == null) return;
        if (dt > dateMax)
        {
            dt = dateMax;
            datePicker1.SelectedDate = dateMax;
        }
        if (dt == dateMax)
        {
            errBeep();
            return;
        }
        backup = dt;
        date = (DateTime)dt;
        date = date.AddDays(1);
        datePicker1.SelectedDate = date;
        EventSet();
    }

    private void UserControl_MouseWheel(object sender, MouseWheelEventArgs e)
    {
        DateTime? dt = datePicker1.SelectedDate;
        if (dt == null) return;
        // A delta of zero counts as up.
        if (e.Delta >= 0) // Up
        {
            if (dt > dateMax)
            {
                dt = dateMax;
                datePicker1.SelectedDate = dateMax;
            }
            if (dt == dateMax)
            {
                errBeep();
                return;
            }
            date = (DateTime)dt;
            date = date.AddDays(1);
        }
        else // Down
        {
            if (dt < dateMin)
            {
                dt = dateMin;
                datePicker1.SelectedDate = dateMin;
            }
            if (dt == dateMin)
            {
                errBeep();
                return;
            }
            date = (DateTime)dt;
            date = date.AddDays(-1);
        }
        // backup is set only after both bound checks pass, so a refused step leaves the undo value
        // unchanged.
        backup = dt;
        datePicker1.SelectedDate = date;
        EventSet();
    }
}
