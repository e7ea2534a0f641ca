/*
 * Carries the data for one alert popup: the message text, the callbacks for its two buttons and an
 * optional label for the cancel button. The manager fills it in when an alert fires, and the view
 * controller reads it to render the text and route clicks.
 */
using System;

namespace Zalvimex.PNL_Alert_FREE
{
    internal class AlertMessageItem
    {
        private string trigerValue;

        private string text;

        /// <summary>
        /// Runs when the flatten button is clicked. If it is null, the click only completes the
        /// dialog.
        /// </summary>
        private Action onFlattenHandler;

        private Action onCancelHandler;

        /// <summary>
        /// When this is null or empty, the view uses its default cancel label. Otherwise this value
        /// is itself passed through localization.
        /// </summary>
        private string customCancelButtonText;

        public string TrigerValue
        {
            get
            {
                return trigerValue;
            }
            set
            {
                trigerValue = value;
            }
        }

        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                text = value;
            }
        }

        public Action OnFlattenHandler
        {
            get
            {
                return onFlattenHandler;
            }
            set
            {
                onFlattenHandler = value;
            }
        }

        public Action OnCancelHandler
        {
            get
            {
                return onCancelHandler;
            }
            set
            {
                onCancelHandler = value;
            }
        }

        public string CustomCancelButtonText
        {
            get
            {
                return customCancelButtonText;
            }
            set
            {
                customCancelButtonText = value;
            }
        }
    }
}
