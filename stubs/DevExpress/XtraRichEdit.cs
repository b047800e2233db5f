// Stand-in for DevExpress.XtraRichEdit (DevExpress WinForms, not served): a text editor that saves
// plain text and HTML itself, .docx through DocumentFormat.OpenXml and .pdf through PDFsharp.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Windows.Forms;
using DevExpress.Portable;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using Word = DocumentFormat.OpenXml.Wordprocessing;

namespace DevExpress.XtraRichEdit
{
    public enum RichEditViewType
    {
        Simple,
        Draft,
        PrintLayout
    }

    public enum DocumentFormat
    {
        PlainText,
        OpenXml,
        Html
    }

    public enum DocumentLayoutUnit
    {
        Document,
        Pixel
    }

    public enum RichEditScrollbarVisibility
    {
        Auto,
        Visible,
        Hidden
    }

    public class RichEditView
    {
        private readonly TextBoxBase m_editor;
        private bool m_wordWrap = true;

        /// <param name="editor">The editor whose wrapping follows this view's, or null.</param>
        internal RichEditView(TextBoxBase editor = null)
        {
            m_editor = editor;
        }

        /// <summary>
        /// AdjustColorsToSkins and Padding are only stored in this stub and change nothing on
        /// screen, unlike DevExpress, where they affect how the view is drawn.
        /// </summary>
        public bool AdjustColorsToSkins { get; set; }
        public PortablePadding Padding { get; set; }

        public bool WordWrap
        {
            get { return m_wordWrap; }
            set
            {
                m_wordWrap = value;
                if (m_editor != null)
                {
                    m_editor.WordWrap = value;
                }
            }
        }
    }

    /// <summary>
    /// The editor shows its text as the simple view does, so that view's wrapping is the editor's.
    /// </summary>
    public class RichEditViews
    {
        internal RichEditViews(TextBoxBase editor)
        {
            SimpleView = new RichEditView(editor);
        }

        public RichEditView DraftView { get; } = new RichEditView();
        public RichEditView PrintLayoutView { get; } = new RichEditView();
        public RichEditView SimpleView { get; }
    }

    public class ScrollbarOptions
    {
        public RichEditScrollbarVisibility Visibility { get; set; }
    }

    public class RichEditControlOptions
    {
        public ScrollbarOptions VerticalScrollbar { get; } = new ScrollbarOptions();
    }

    public class DocumentRange
    {
        public DocumentRange(int start, int length)
        {
            Start = start;
            Length = length;
        }

        public int Start { get; }
        public int Length { get; }
    }

    public class Document
    {
        private readonly TextBoxBase m_editor;

        internal Document(TextBoxBase editor)
        {
            m_editor = editor;
        }

        public DocumentRange Selection
        {
            get { return new DocumentRange(m_editor.SelectionStart, m_editor.SelectionLength); }
            // Start is a plain character offset into the text box here, where DevExpress uses a
            // DocumentPosition.
            set { m_editor.Select(value.Start, value.Length); }
        }
    }

    /// <summary>
    /// A multi-line text editor with document export.
    /// </summary>
    public class RichEditControl : TextBox
    {
        private readonly XtraEditors.ScrollBarBase m_verticalScrollBar = new XtraEditors.ScrollBarBase();

        public RichEditControl()
        {
            Multiline = true;
            ScrollBars = ScrollBars.Both;
            Document = new Document(this);
            Views = new RichEditViews(this);
        }

        /// <summary>
        /// ActiveViewType and LayoutUnit are only stored; nothing reads them, so the display never
        /// changes with them, whereas DevExpress switches the shown view and its measuring unit.
        /// </summary>
        public RichEditViewType ActiveViewType { get; set; }
        public DocumentLayoutUnit LayoutUnit { get; set; }
        public RichEditViews Views { get; }
        /// <summary>
        /// Nothing reads the vertical scrollbar's Visibility; the constructor gives the box both
        /// scroll bars whatever it is set to.
        /// </summary>
        public RichEditControlOptions Options { get; } = new RichEditControlOptions();
        public Document Document { get; }

        private XtraEditors.ScrollBarBase VerticalScrollBar
        {
            get
            {
                m_verticalScrollBar.Enabled = Lines.Length * Font.Height > ClientSize.Height;
                return m_verticalScrollBar;
            }
        }

        public void SaveDocument(string fileName, DocumentFormat format)
        {
            switch (format)
            {
                case DocumentFormat.PlainText:
                    File.WriteAllText(fileName, Text);
                    break;
                case DocumentFormat.Html:
                    // The HTML is the encoded text in a single pre block, not the styled paragraph
                    // markup that DevExpress writes.
                    File.WriteAllText(fileName, "<!DOCTYPE html>\r\n<html><head><meta charset=\"utf-8\"></head><body><pre>"
                        + WebUtility.HtmlEncode(Text) + "</pre></body></html>\r\n");
                    break;
                case DocumentFormat.OpenXml:
                    SaveOpenXml(fileName);
                    break;
            }
        }

        public void ExportToPdf(string fileName)
        {
            if (GlobalFontSettings.FontResolver == null)
            {
                GlobalFontSettings.FontResolver = new DejaVuFontResolver();
            }
            // The PDF always uses 9-point DejaVu Sans Mono rather than the control's Font, draws
            // each text line as one unwrapped line with tabs as four spaces and 40-point margins,
            // and DevExpress instead exports its own page layout.
            var font = new XFont(DejaVuFontResolver.FamilyName, 9, XFontStyleEx.Regular, new XPdfFontOptions(PdfFontEncoding.WinAnsi));
            using (var document = new PdfDocument())
            {
                PdfPage page = null;
                XGraphics graphics = null;
                double y = 0;
                foreach (string line in SplitLines())
                {
                    if (page == null || y > page.Height.Point - 40)
                    {
                        graphics?.Dispose();
                        page = document.AddPage();
                        graphics = XGraphics.FromPdfPage(page);
                        y = 40;
                    }
                    graphics.DrawString(line.Replace("\t", "    "), font, XBrushes.Black, 40, y);
                    y += font.Height;
                }
                graphics?.Dispose();
                document.Save(fileName);
            }
        }

        private void SaveOpenXml(string fileName)
        {
            using (var document = global::DocumentFormat.OpenXml.Packaging.WordprocessingDocument.Create(fileName,
                global::DocumentFormat.OpenXml.WordprocessingDocumentType.Document))
            {
                var body = new Word.Body();
                foreach (string line in SplitLines())
                {
                    body.AppendChild(new Word.Paragraph(new Word.Run(new Word.Text(line) { Space = global::DocumentFormat.OpenXml.SpaceProcessingModeValues.Preserve })));
                }
                document.AddMainDocumentPart().Document = new Word.Document(body);
            }
        }

        private IEnumerable<string> SplitLines()
        {
            return Text.Replace("\r\n", "\n").Split('\n');
        }

        /// <summary>
        /// Gives PDFsharp the DejaVu Sans Mono font that Mono brings.
        /// </summary>
        private class DejaVuFontResolver : IFontResolver
        {
            public const string FamilyName = "DejaVu Sans Mono";
            private const string FontFile = "/usr/share/fonts/truetype/dejavu/DejaVuSansMono.ttf";

            public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
            {
                return new FontResolverInfo(FamilyName);
            }

            public byte[] GetFont(string faceName)
            {
                return File.ReadAllBytes(FontFile);
            }
        }
    }
}
