/*
 * Builds a form row for entering a whole number or, when currencyFormatted is set, a dollar
 * amount, and passes the parsed value to an IAmountSelector. Control runs through the entry's
 * events. Gaining focus raises Selected and strips the text back to a bare number for editing.
 * Each keystroke is checked by Amount_TextChanged against a pattern and the length limit.
 * Completing or leaving the entry parses the text, rewrites it and calls selector.SetAmount. The
 * currencyFormatted flag, fixed in the constructor, picks decimal or int parsing in all three
 * handlers, while SetError and ClearError show and hide the inline validation icon and message.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace RalreLia
{

    using CustomRenderers;
    using Xamarin.Forms;

    namespace SelectionRows
    {
        public class NumberInputCell : StackLayout, IValidate
        {
            /// <summary>
            /// Created in Init and wired to the four focus and text handlers below, each of which
            /// treats its sender as an entry.
            /// </summary>
            public DoneEntry amount;
            private Label validation;
            private FontAwesome5Label validationIcon;
            public event EventHandler Selected;
            /// <summary>
            /// Receives each successfully parsed value from Amount_Completed; nothing is sent when
            /// the text fails to parse.
            /// </summary>
            public IAmountSelector selector;
            /// <summary>
            /// Set once in the constructor: true means decimal parsing with en-US rules and an
            /// optional dollar sign, false means plain int parsing.
            /// </summary>
            bool currencyFormatted;
            /// <summary>
            /// Created only when radioOption is true and otherwise left null, so callers must check
            /// it before use.
            /// </summary>
            internal FontAwesome5Label Checkbox;
            /// <summary>
            /// Maximum text length kept by Amount_TextChanged; with the default of 9, any all-digit
            /// entry stays below int.MaxValue (2,147,483,647, ten digits), so int.TryParse cannot
            /// overflow on digits alone.
            /// </summary>
            int max;

            /// <summary>
            /// selector, currencyFormatted and max are stored before Init wires the handlers that
            /// read them; innerCell is made here and filled by Init.
            /// </summary>
            public NumberInputCell(string labelText, string placeHolderText, IAmountSelector selector,
                int maxCharacters = 9, bool currencyFormatted = false, bool radioOption = false, bool bottomBorder = true, string automationId = null)
            {
                this.selector = selector;
                this.currencyFormatted = currencyFormatted;
                max = maxCharacters;

                StackLayout innerCell = new StackLayout()
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Vertical
                };

                this.HorizontalOptions = LayoutOptions.FillAndExpand;
                this.Orientation = StackOrientation.Horizontal;
                this.MinimumHeightRequest = Constants.MinHeight;
                this.Padding = new Thickness(5, 10, 5, 10);
                this.Spacing = 0;

                Init(labelText, placeHolderText, radioOption, innerCell, bottomBorder, automationId);
            }

            /// <summary>
            /// The tree is this horizontal stack, holding the vertical cell, holding a horizontal
            /// row of the input column (label over entry) and the validation column (icon over
            /// message); the optional Checkbox follows the row inside cell.
            /// </summary>
            void Init(string labelText, string placeHolderText, bool radioOption, StackLayout cell, bool bottomBorder, string automationId = null)
            {
                StackLayout row = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand, Orientation = StackOrientation.Horizontal };

                StackLayout inputRow = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand, Orientation = StackOrientation.Vertical, Padding = new Thickness(10, 0, 10, 0) };

                AppLabel label = new AppLabel()
                {
                    Text = labelText,
                    HorizontalOptions = LayoutOptions.Start,
                    Style = StyleHelper.InputScreenLabel
                };

                amount = new DoneEntry()
                {
                    Placeholder = placeHolderText,
                    PlaceholderColor = Color.FromHex(ColorResources.VeryLightGray),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Keyboard = Keyboard.Numeric,
                    Style = StyleHelper.InputScreenHintInputText,
                    HorizontalTextAlignment = TextAlignment.End,
                    EnableBackground = true,
                    ClearButtonVisibility = ClearButtonVisibility.Never,
                };

                // Only a non-null id is copied, and it goes on the entry itself rather than on the
                // row.
                if (automationId != null)
                {
                    amount.AutomationId = automationId;
                }

                // Amount_Unfocused forwards to Amount_Completed, so pressing done and leaving the
                // field both commit the value.
                amount.Completed += Amount_Completed;
                amount.Focused += Amount_Focused;
                amount.TextChanged += Amount_TextChanged;
                amount.Unfocused += Amount_Unfocused;

                inputRow.Children.Add(label);
                inputRow.Children.Add(amount);

                StackLayout validationRow = new StackLayout()
                {
                    HorizontalOptions = LayoutOptions.Start,
                    Orientation = StackOrientation.Vertical,
                    Padding = new Thickness(10, 0, 10, 0)
                };

                row.Children.Add(inputRow);
                row.Children.Add(validationRow);

                validationIcon = new FontAwesome5Label()
                {
                    IsVisible = false,
                    TextColor = Color.FromHex(ColorResources.RejectedRed),
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = 10
                };

                validation = new AppLabel()
                {
                    IsVisible = false,
                    Style = StyleHelper.InlineError,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.StartAndExpand
                };

                cell.Children.Add(row);

                validationRow.Children.Add(validationIcon);
                validationRow.Children.Add(validation);

                this.Children.Add(cell);

                // The tap is on the whole cell, so touching the label or blank space also focuses
                // the entry; amount.Focus() leads into Amount_Focused, which raises Selected as
                // well when focus is gained.
                var tap = new TapGestureRecognizer();
                tap.NumberOfTapsRequired = 1;
                tap.Tapped += (sender, e) =>
                {
                    if (Selected != null)
                    {
                        Selected.Invoke(this, null);
                    }

                    amount.Focus();
                };

                // For radio-style rows the marker sits after the row inside cell, and other code
                // in the assembly can reach it through the internal Checkbox field.
                if (radioOption)
                {
                    Checkbox = new FontAwesome5Label()
                    {
                        Text = "\uF111",
                        FontFamily = "FontAwesome5Regular",
                        HorizontalOptions = LayoutOptions.End,
                        FontSize = 24,
                        TextColor = Color.FromHex(ColorResources.DarkGrayText)
                    };

                    cell.Children.Add(Checkbox);
                }

                cell.GestureRecognizers.Add(tap);
            }

            /// <summary>
            /// Treats losing focus like completion, so a value typed and left without pressing done
            /// still reaches the selector.
            /// </summary>
            void Amount_Unfocused(object sender, FocusEventArgs e)
            {
                Amount_Completed(sender, e);
            }

            /// <summary>
            /// Raises Selected first, then replaces the display text with a bare number for
            /// editing. In currency mode "$1,234.50" parses under en-US to 1234.50 and becomes
            /// "1234.50" (value.ToString uses the current culture). In int mode "0042" becomes
            /// "42". Blank or unparsable text becomes empty.
            /// </summary>
            void Amount_Focused(object sender, FocusEventArgs e)
            {
                if (Selected != null)
                {
                    Selected.Invoke(this, null);
                }

                // The cast throws if the sender is not an ExtendedEntry, and this handler has no
                // try block.
                var entry = (ExtendedEntry)sender;

                decimal value;

                if (currencyFormatted)
                {
                    if (!string.IsNullOrWhiteSpace(entry.Text) && decimal.TryParse(entry.Text, System.Globalization.NumberStyles.Number | System.Globalization.NumberStyles.AllowCurrencySymbol, new System.Globalization.CultureInfo("en-US"), out value))
                    {
                        entry.Text = value.ToString();
                    }
                    else
                    {
                        entry.Text = string.Empty;
                    }
                }
                else
                {
                    int value1;
                    if (!string.IsNullOrWhiteSpace(entry.Text) && int.TryParse(entry.Text, out value1))
                    {
                        entry.Text = value1.ToString();
                    }
                    else
                    {
                        entry.Text = string.Empty;
                    }

                }

            }

            /// <summary>
            /// Parses the entry text, writes back the normalised form and hands the number to the
            /// selector; on failure the text is cleared and SetAmount is not called. Any exception,
            /// including from the cast or SetAmount, is caught and dropped, leaving the text as it
            /// stood when it was thrown.
            /// </summary>
            void Amount_Completed(object sender, EventArgs e)
            {
                var entry = (ExtendedEntry)sender;
                try
                {
                    if (currencyFormatted)
                    {
                        decimal value = 0.00M;
                        // Whitespace or unparsable text such as "abc" goes to the else branch and
                        // empties the entry.
                        if (!string.IsNullOrWhiteSpace(entry.Text) && decimal.TryParse(entry.Text, NumberStyles.Number | NumberStyles.AllowCurrencySymbol, new System.Globalization.CultureInfo("en-US"), out value))
                        {
                            entry.Text = CurrencyFormatter.ToCurrency(value);
                            // The amount is re-parsed from the formatted string, so the selector
                            // receives the value as displayed, after any rounding done by
                            // CurrencyFormatter. This parse uses en-US, like the one above.
                            selector.SetAmount(decimal.Parse(CurrencyFormatter.ToCurrency(value), NumberStyles.Number | NumberStyles.AllowCurrencySymbol, new System.Globalization.CultureInfo("en-US")));
                        }
                        else
                        {
                            entry.Text = string.Empty;
                        }
                    }
                    else
                    {
                        int value;
                        // int.TryParse uses the current culture: "007" gives 7, shown as "7" and
                        // sent as 7, while "" or "1.5" fail and clear the entry.
                        if (int.TryParse(entry.Text, out value))
                        {
                            entry.Text = value.ToString();
                            selector.SetAmount(value);
                        }
                        else
                        {
                            entry.Text = string.Empty;
                        }
                    }
                }
                catch (Exception) { }

            }

            /// <summary>
            /// Rejects an edit by putting back the previous text, which raises TextChanged again
            /// with the restored value. In currency mode the new text must be an optional dollar
            /// sign, up to six digits, then an optional point with up to two digits: "123456.78"
            /// passes, while "1234567" and "12.345" are reverted. The length check then applies in
            /// both modes against max, using the new text's length; with max 9, a tenth character
            /// is reverted.
            /// </summary>
            void Amount_TextChanged(object sender, TextChangedEventArgs e)
            {
                var entry = (sender as Entry);

                if (e.NewTextValue.Length > 0 && currencyFormatted && !System.Text.RegularExpressions.Regex.IsMatch(entry.Text, "^^\\$?[0-9]{0,6}(\\.[0-9]{0,2})?$"))
                {
                    entry.Text = e.OldTextValue ?? "";
                }

                if (e.NewTextValue.Length > max)
                {
                    entry.Text = e.OldTextValue;
                }
            }

            /// <summary>
            /// Hides and empties both the icon and the message, undoing SetError.
            /// </summary>
            public void ClearError()
            {
                validation.IsVisible = false;
                validation.Text = string.Empty;
                validationIcon.IsVisible = false;
                validationIcon.Text = string.Empty;
            }

            /// <summary>
            /// Shows icon and message together; icon becomes the text of the icon label, drawn in
            /// the error colour at size 10.
            /// </summary>
            public void SetError(string icon, string error)
            {
                validation.IsVisible = true;
                validation.Text = error;
                validationIcon.IsVisible = true;
                validationIcon.Text = icon;
            }
        }
    }

}
