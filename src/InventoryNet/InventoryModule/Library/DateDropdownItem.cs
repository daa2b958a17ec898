/*
 * Fills web-form drop-down lists with day, month and year choices. Each item's text is formatted
 * with the invariant culture, and its value is the plain number.
 */
using System;
using System.Globalization;
using System.Web.UI.WebControls;

public static class DateDropdownItem
{
    public static IFormatProvider dateProvider = CultureInfo.InvariantCulture;

    #region Date lists
    public static void CreateDateDropdownList(ref DropDownList ddl)
    {
        // Always adds 1 through 31 whatever the month, so the chosen day alone does not guarantee
        // a real date.
        for (int day = 1; day <= 31; day++)
        {
            ddl.Items.Add(new ListItem(day.ToString(dateProvider), day.ToString()));
        }
    }

    public static void CreateMonthDropdownList(ref DropDownList ddl)
    {
        for (int month = 1; month <= 12; month++)
        {
            // Year 2000 only supplies a valid date; only the month name is shown, e.g. month 3
            // gives "March" with value "3".
            ddl.Items.Add(new ListItem(new DateTime(2000, month, 1).ToString("MMMM", dateProvider), month.ToString()));
        }
    }

    public static void CreateYearDropdownList(ref DropDownList ddl)
    {
        // Six items: the current year and the five before it, oldest first.
        for (int year = DateTime.Now.Year - 5; year <= DateTime.Now.Year; year++)
        {
            ddl.Items.Add(new ListItem(new DateTime(year, 1, 1).ToString("yyyy", dateProvider), year.ToString()));
        }
    }
    #endregion
}
