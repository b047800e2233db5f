using System.Drawing;

namespace SelsaRen.Decrypt.Integration
{
    /// <summary>
    /// The add-ins' menu images, as blank placeholders.
    /// </summary>
    public static class Images
    {
        public static Image Launch { get; } = new Bitmap(16, 16);
        public static Image Help { get; } = new Bitmap(16, 16);
        public static Image SendLogs { get; } = new Bitmap(16, 16);
        public static Image SupportCenter { get; } = new Bitmap(16, 16);
        public static Image ProductPage { get; } = new Bitmap(16, 16);
        public static Image About { get; } = new Bitmap(16, 16);
        public static Image ContactUs { get; } = new Bitmap(16, 16);
        public static Image Activate { get; } = new Bitmap(16, 16);
        public static Image GetUpdates { get; } = new Bitmap(16, 16);
        public static Image DecryptObject { get; } = new Bitmap(16, 16);
    }
}
