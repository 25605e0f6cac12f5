using System;
using System.Collections.Generic;
using System.Windows.Forms;
namespace CYBEREL.Common.Lib.Helpers
{
    /// <summary>
    /// Pomocna trida pro nastavovani <see cref ="BindingSource"/> control datam
    /// Je tu vyresen problem s <see cref ="DBNull"/> hodnotami, 
    /// kvuli kteryzm byla tato trida primo tvoøena
    /// </summary>
    public class BindingHelper
    {
        #region SetBinding variants

        /// <summary>
        /// Zapoji Control do DataBinding BindingSource 
        /// </summary>
        /// <param name="pBindingControl">Control do ktereho se data binduji</param>
        /// <param name="pBindingControlProperty">Property control do ktereho se data binduji</param>
        /// <param name="pDataSource">Zdroj dat</param>
        /// <param name="pDataSourceMember">Member zdroje dat </param>
        /// <param name="pNullValue">Hodnota pro prazdne hodnoty (pouzivano mimo jine pri selectovani combobox selection value)</param>
        public static void SetBinding(IBindableComponent pBindingControl, string pBindingControlProperty,
                                      object pDataSource, string pDataSourceMember,object pNullValue)
        {
            // Formatting is off, so values pass between source and control without format
            // conversion. pNullValue becomes the binding's null value.
            Binding b = new Binding(pBindingControlProperty, pDataSource, pDataSourceMember,
                                    false,
                                    DataSourceUpdateMode.OnPropertyChanged,
                                    pNullValue);
            // Both directions update on every property change rather than on validation, so the
            // source is written while the user is still typing.
            b.ControlUpdateMode = ControlUpdateMode.OnPropertyChanged;
            b.DataSourceUpdateMode = DataSourceUpdateMode.OnPropertyChanged;
            // Add throws if the collection already binds this property, so any existing binding is
            // removed first and a second call rebinds the control.
            if (pBindingControl.DataBindings[pBindingControlProperty]!=null)
                pBindingControl.DataBindings.Remove(pBindingControl.DataBindings[pBindingControlProperty]);
            pBindingControl.DataBindings.Add(b);
        
        }
        /// <summary>
        /// Zapoji Control do DataBinding BindingSource s defaultni DBNUll hodnotou "" (prazdny string)
        /// </summary>
        /// <param name="pBindingControl">Control do ktereho se data binduji</param>
        /// <param name="pDataSource">Zdroj dat</param>
        /// <param name="pDataSourceMember">Member zdroje dat </param>
        public static void SetBinding(IBindableComponent pBindingControl, object pDataSource, string pDataSourceMember)
        {
            // Defaults the null value so callers binding text controls need not pass one.
            SetBinding(pBindingControl, pDataSource, pDataSourceMember, "");
        }
        /// <summary>
        /// Zapoji Control do DataBinding BindingSource s defaultni DBNUll hodnotou "" (prazdny string)
        /// </summary>
        /// <param name="pBindingControl">Control do ktereho se data binduji</param>
        /// <param name="pDataSource">Zdroj dat</param>
        /// <param name="pDataSourceMember">Member zdroje dat </param>
        /// <param name="nullValue">Hodnota pro prazdne hodnoty (pouzivano mimo jine pri selectovani combobox selection value)</param>
        public static void SetBinding(IBindableComponent pBindingControl, object pDataSource, string pDataSourceMember, object nullValue)
        {
            // Each supported control type maps to its single value property. Any other control
            // type throws below.
            if (pBindingControl is TextBox || pBindingControl is Label)
            {
                SetBinding(pBindingControl, "Text", pDataSource, pDataSourceMember, nullValue);
                return;
            }
            if (pBindingControl is ComboBox)
            {
                // SelectedValue only selects an item when the combo's ValueMember is set.
                SetBinding(pBindingControl, "SelectedValue", pDataSource, pDataSourceMember, nullValue);
                return;
            }
            if (pBindingControl is DateTimePicker)
            {
                // Value is a DateTime property, so callers should pass a DateTime null value
                // through the four-argument overload.
                SetBinding(pBindingControl, "Value", pDataSource, pDataSourceMember, nullValue);
                return;
            }
            throw new Exception("Control " + pBindingControl.GetType().Name + " is not supported to bind by this method");            
                    
        }
        #endregion
    }
}
