using System;
using Xamarin.Forms;

namespace RalreLia.Controls
{
    /// <summary>
    /// Control to use PDF viewer Native IOS control
    /// </summary>
    public class PdfViewer : View
    {
        /// <summary>
        /// Bindable property to SftPdfViewer
        /// </summary>
        public static readonly BindableProperty UriProperty = BindableProperty.Create("Uri", typeof(string), typeof(CustomWebView));
        /// <summary>
        /// If content type is string instead of byte array
        /// </summary>
        public string Uri {
            get { return (string)GetValue(UriProperty); }
            // Ordinal comparison skips SetValue and the change notification when the same text is
            // assigned again, so listeners fire only on a real change.
            set { if (string.Equals(Uri, value, StringComparison.Ordinal))
                {
                    return;
                }
                SetValue(UriProperty, value);
                OnPropertyChanged(nameof(Uri));
            }
        }
        private byte[] pdfByteImage;
        /// <summary>
        /// if the content type for document is byte array
        /// </summary>
        public byte[] PDFByteImage { get => pdfByteImage;
            // For arrays Equals compares references, so a new array with identical bytes still
            // raises the notification and only the same instance is ignored.
            set { if (Equals(pdfByteImage, value))
                {
                    return;
                }

                pdfByteImage = value;
                OnPropertyChanged(nameof(PDFByteImage));
            }
        }
    }
}
