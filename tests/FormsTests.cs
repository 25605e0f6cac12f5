/*
 * Tests BindingHelper.SetBinding, which binds a text box, label, combo box or date picker to a
 * DataTable column and shows a given text when the value is null. Also tests
 * ValidateControl.ValidateEmptyText, which checks text boxes for empty text. Each form is shown
 * first so that binding and focus act on visible controls.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Xunit;

namespace CYBEREL.Common.Lib.Helpers.Tests
{
    /// <summary>
    /// Windows Forms controls on a shown form (under Xvfb here).
    /// </summary>
    public class FormsTests
    {
        [Fact]
        public void SetBinding_BindsControlsAndShowsNullValue()
        {
            DataTable table = new DataTable();
            table.Columns.Add("name");
            table.Columns.Add("city");
            table.Columns.Add("country");
            table.Columns.Add("born", typeof(DateTime));
            // The city is null so that its label shows the null text passed for it.
            table.Rows.Add("Eva", DBNull.Value, "CZ", new DateTime(1990, 5, 1));
            DataTable countries = new DataTable();
            countries.Columns.Add("code");
            countries.Rows.Add("CZ");
            countries.Rows.Add("SK");

            using (Form form = new Form())
            {
                TextBox name = new TextBox();
                Label city = new Label();
                ComboBox country = new ComboBox { DataSource = countries, DisplayMember = "code", ValueMember = "code" };
                DateTimePicker born = new DateTimePicker();
                form.Controls.AddRange(new Control[] { name, city, country, born });
                form.Show();

                BindingHelper.SetBinding(name, table, "name");
                BindingHelper.SetBinding(city, table, "city", "(nevyplneno)");
                BindingHelper.SetBinding(country, table, "country");
                // The date column holds a value, so the value given for null is not used.
                BindingHelper.SetBinding(born, table, "born", DateTime.Today);

                Assert.Equal("Eva", name.Text);
                Assert.Equal("(nevyplneno)", city.Text);
                // On a combo box the column feeds SelectedValue, which is matched against the
                // list's code column.
                Assert.Equal("CZ", country.SelectedValue);
                Assert.Equal(new DateTime(1990, 5, 1), born.Value);

                // The binding works both ways: editing the box writes the new text into the row.
                name.Text = "Jana";
                Assert.Equal("Jana", table.Rows[0]["name"]);

                // Binding an already bound control again replaces its binding instead of adding a
                // second one.
                BindingHelper.SetBinding(name, table, "country");
                Assert.Equal("country", ((Binding)Assert.Single(name.DataBindings)).BindingMemberInfo.BindingField);
                Assert.Equal("CZ", name.Text);

                // A control type the helper does not handle makes it throw a plain Exception.
                Assert.Throws<Exception>(() => BindingHelper.SetBinding(new Button(), table, "name"));
            }
        }

        [Fact]
        public void ValidateEmptyText_MarksAndFocusesFirstEmpty()
        {
            using (Form form = new Form())
            {
                TextBox first = new TextBox { Text = "ok" }, second = new TextBox(), third = new TextBox();
                form.Controls.AddRange(new Control[] { first, second, third });
                form.Show();

                // Every empty box fails the check, but only the first one gets the message text
                // and the focus, and the others stay empty.
                Assert.False(ValidateControl.ValidateEmptyText("Vyplnte!", first, second, third));
                Assert.Equal("Vyplnte!", second.Text);
                Assert.Equal("", third.Text);
                Assert.True(second.Focused);

                third.Text = "x";
                // Without a message the filled boxes pass, and the box filled with the earlier
                // message counts as filled.
                Assert.True(ValidateControl.ValidateEmptyText(first, second, third));
                // A single empty box fails even when no message is given.
                Assert.False(ValidateControl.ValidateEmptyText(new TextBox()));
            }
        }
    }
}
