/*
 * Edits the end rule of a repeating schedule in place through three radio-style cells: until
 * cancelled, end after a number of occurrences, or end on a date. The task's Thru and
 * MaxOccurrences are kept mutually exclusive: each setter clears the other, and the
 * until-cancelled choice clears both. The page passes itself to the number and date cells, which
 * report back through SetAmount and SelectDate. The edited task goes to the selector whenever the
 * page disappears. bNavFired stops input from being handled, or the page popped, more than once
 * once leaving has begun.
 */
using System;
using Bank.Online.Scheduling;
using RalreLia.SelectionRows;
using Xamarin.Forms;
using System.Threading.Tasks;

namespace RalreLia.Pages.Shared
{
    public class RepeatScheduleSelectionPage : ContentPage, IAmountSelector, IDateSelector
    {
        enum RepeatOption
        {
            None,UntilCancelled, EndAfterOcurrences, EndOnDate
        }

        private TaskScheduleRequest task;
        private LabelSelectionCell untilCancelled;
        private NumberInputCell endAfter;
        private DateSelectionCell endOn;

        private IRepeatSelector selector;
        private IValidate validate;

        /// <summary>
        /// When true, the next SelectDate call stores its date but stays on the page; SelectDate
        /// always clears the flag afterwards.
        /// </summary>
        private bool bInitDateValue = false;
        /// <summary>
        /// Set when the page disappears, and set on Android just before a pop, so late callbacks do
        /// not change the task or pop a second time.
        /// </summary>
        private bool bNavFired = false;

        public RepeatScheduleSelectionPage(TaskScheduleRequest task, IRepeatSelector selector, IValidate validate)
        {

            this.task = task;
            this.selector = selector;
            this.validate = validate;
            Title = TransfersResources.Repeat;
            BackgroundColor = Color.FromHex(ColorResources.VeryVeryLightGray);

            Init();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The selector gets the task on every disappearance, not only when a choice ends the
            // page.
            this.selector.UpdateTask(task);
            this.bNavFired = true;
        }

        /// <summary>
        /// async void, so the caller does not wait for the delay and pop below.
        /// </summary>
        public async void SelectDate(DateTime selectedDate)
        {
            if(!bNavFired)
            {
                // Requires task.From to have a value. A date one day before From shows an error on
                // the date cell and leaves Thru unchanged.
                if (this.task.From.Value > selectedDate)
                {
                    endOn.SetError("\uf06a", TransfersResources.ErrorEndDateBeforeStart);
                    return;
                }
                this.task.Thru = selectedDate;
                this.task.MaxOccurrences = null;
                validate.ClearError();

                if(!bInitDateValue)
                {
                    // On Android the flag is raised before the delay, so any call made during the
                    // wait is ignored and the page pops once. On other platforms the page stays
                    // open.
                    bNavFired = Device.RuntimePlatform == "Android";
                    await Task.Delay(200);
                    if(Device.RuntimePlatform == "Android")
                    {
                        await this.Navigation.PopAsync(false);
                    }
                }
            }
            bInitDateValue = false;
        }

        public async void SetAmount(decimal amount)
        {
            this.task.Thru = null;
            // Convert.ToInt32 rounds half to even, so 2.5 becomes 2 and 3.5 becomes 4; a value
            // outside the int range throws OverflowException.
            this.task.MaxOccurrences = Convert.ToInt32(amount);
            validate.ClearError();

            // Unlike SelectDate, this method checks bNavFired only after the delay, so the task is
            // updated even after leaving has begun.
            await Task.Delay(200);

            if(!bNavFired)
            {
                bNavFired = Device.RuntimePlatform == "Android";
                if(Device.RuntimePlatform == "Android")
                {
                    await this.Navigation.PopAsync(false);
                }
            }
            
        }

        private void Init()
        {
            ScrollView scroll = new ScrollView
            {
                BackgroundColor = Color.FromHex(ColorResources.VeryVeryLightGray),
                HorizontalOptions=LayoutOptions.FillAndExpand,
                VerticalOptions=LayoutOptions.FillAndExpand
            };

            StackLayout content = new StackLayout
            {
                HorizontalOptions=LayoutOptions.FillAndExpand,
                VerticalOptions=LayoutOptions.FillAndExpand,
                Padding=new Thickness(0,10,0,10)
            };
            scroll.Content = content;

            untilCancelled = new LabelSelectionCell(TransfersResources.ContinueUntilCancelled,true,AutomationLabelResources.Repeat_ContinueUntilCancelled);
            untilCancelled.Selected += RadioOptionSelected;
            content.Children.Add(untilCancelled);

            endAfter = new NumberInputCell(TransfersResources.EndAfter, TransfersResources.EnterOccurrences, this, 3, false, true, true, AutomationLabelResources.Repeat_EndAfter);
            endAfter.Selected += RadioOptionSelected;
            content.Children.Add(endAfter);

            endOn = new DateSelectionCell(TransfersResources.EndOn, TransfersResources.SelectDate, this, true, false, true, AutomationLabelResources.Repeat_EndOnDate);
            endOn.Selected += RadioOptionSelected;
            endOn.date.IsVisible = false;
            content.Children.Add(endOn);
            
            this.Content = scroll;

            // The cells are marked in a fixed order of precedence: until-cancelled first, then an
            // existing end date, then an occurrence count. Only one option is marked, even if the
            // task holds more than one value.
            if (selector.GetUntilCancelled())
            {
                untilCancelled.Checkbox.Text="\uf058";
                untilCancelled.Checkbox.TextColor = Color.FromHex(ColorResources.ActionItems);
            }
            else if (task.Thru != null)
            {
                // Preloading the picker's date sets this flag, so the first SelectDate call after
                // this stores the date without leaving the page.
                bInitDateValue = true;
                endOn.Checkbox.Text="\uf058";
                endOn.Checkbox.TextColor = Color.FromHex(ColorResources.ActionItems);
                endOn.date.Date = task.Thru.Value;
                endOn.date.IsVisible = true;
                endOn.placeholder.IsVisible = false;
            }
            else if (task.MaxOccurrences != null)
            {
                endAfter.Checkbox.Text="\uf058";
                endAfter.Checkbox.TextColor = Color.FromHex(ColorResources.ActionItems);
                endAfter.amount.Text = task.MaxOccurrences.Value.ToString();
            }
        }

        /// <summary>
        /// Unmarks all three cells, hides the date, clears the until-cancelled flag, then marks the
        /// cell that raised the event. Any sender that is neither a LabelSelectionCell nor a
        /// NumberInputCell is treated as the end-date cell. For the count and date options the task
        /// is not changed here; it changes later, when SetAmount or SelectDate is called.
        /// </summary>
        private async void RadioOptionSelected(object sender, EventArgs e)
        {
            // unselect all 
            untilCancelled.Checkbox.Text="\uf111";
            untilCancelled.Checkbox.TextColor = Color.FromHex(ColorResources.DarkGrayText);
            endAfter.Checkbox.Text="\uf111";
            endAfter.Checkbox.TextColor = Color.FromHex(ColorResources.DarkGrayText);
            endOn.Checkbox.Text="\uf111";
            endOn.Checkbox.TextColor = Color.FromHex(ColorResources.DarkGrayText);

            endOn.date.IsVisible = false;

            selector.SetUntilCancelled(false);
            if(sender is LabelSelectionCell)
            {
                this.task.Thru = null;
                this.task.MaxOccurrences = null;
                untilCancelled.Checkbox.Text="\uf058";
                untilCancelled.Checkbox.TextColor = Color.FromHex(ColorResources.ActionItems);
                endAfter.amount.Text = string.Empty;
                selector.SetUntilCancelled(true);
                validate.ClearError();
                await Task.Delay(200);
                // Only this option leaves at once, with an animated pop. OnDisappearing then sets
                // bNavFired and sends the task to the selector.
                await this.Navigation.PopAsync();
            }
            else if (sender is NumberInputCell)
            {
                endAfter.Checkbox.Text="\uf058";
                endAfter.Checkbox.TextColor = Color.FromHex(ColorResources.ActionItems);
            }
            else
            {
                endOn.Checkbox.Text="\uf058";
                endOn.Checkbox.TextColor = Color.FromHex(ColorResources.ActionItems);
                // Choosing the date option empties the count field, but the task keeps its
                // MaxOccurrences until SelectDate is called.
                endAfter.amount.Text = string.Empty;
            }
        }
    }

}
