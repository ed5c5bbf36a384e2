namespace BRARENEX.Workflow.Apis.Transactions
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using BRARENEX.Common.Helpers;
    using BRARENEX.Workflow.Apis.Models.Report;
    using ClosedXML.Excel;
    using PdfSharp.Drawing;
    using PdfSharp.Fonts;
    using PdfSharp.Pdf;

    /// <summary>
    /// A report's rows as an XLSX workbook or a PDF document; PDF text is set in the font file of appSettings
    /// "ReportFontFile" (DejaVu Sans when not set).
    /// </summary>
    internal static class ReportExport
    {
        static ReportExport()
        {
            GlobalFontSettings.FontResolver = new FileFontResolver();
        }

        /// <summary>
        /// A workbook of one sheet: the column names, then a row per row.
        /// </summary>
        public static byte[] ToXlsx(IList<DynamicReportColumnDto> columns, IList<IDictionary<string, object>> rows)
        {
            using (var workbook = new XLWorkbook())
            using (var stream = new MemoryStream())
            {
                var sheet = workbook.Worksheets.Add("Report");
                for (var c = 0; c < columns.Count; c++)
                {
                    sheet.Cell(1, c + 1).Value = columns[c].DisplayName;
                    for (var r = 0; r < rows.Count; r++)
                    {
                        sheet.Cell(r + 2, c + 1).Value = Value(rows[r], columns[c]) ?? string.Empty;
                    }
                }

                workbook.SaveAs(stream);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// A document with the title, then the column names and the rows as a table, on as many A4 pages as they need.
        /// </summary>
        public static byte[] ToPdf(string title, IList<DynamicReportColumnDto> columns, IList<IDictionary<string, object>> rows)
        {
            using (var document = new PdfDocument())
            using (var stream = new MemoryStream())
            {
                document.Info.Title = title;
                var font = new XFont("Report", 8);
                var lines = new[] { columns.Select(c => c.DisplayName) }.Concat(rows.Select(r => columns.Select(c => Convert.ToString(Value(r, c), CultureInfo.InvariantCulture))));
                XGraphics graphics = null;
                var y = 0.0;
                foreach (var line in lines)
                {
                    if (graphics == null || y > 800)
                    {
                        graphics?.Dispose();
                        graphics = XGraphics.FromPdfPage(document.AddPage());
                        graphics.DrawString(title, new XFont("Report", 12), XBrushes.Black, 40, 40);
                        y = 60;
                    }

                    var x = 40.0;
                    foreach (var cell in line)
                    {
                        graphics.DrawString(cell ?? string.Empty, font, XBrushes.Black, x, y);
                        x += 515.0 / columns.Count;
                    }

                    y += 12;
                }

                graphics?.Dispose();
                document.Save(stream);
                return stream.ToArray();
            }
        }

        private static object Value(IDictionary<string, object> row, DynamicReportColumnDto column)
        {
            return row.TryGetValue(column.ColumnName, out var value) ? value : null;
        }

        /// <summary>
        /// Every typeface is the one font file.
        /// </summary>
        private class FileFontResolver : IFontResolver
        {
            public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic) => new FontResolverInfo("Report");

            public byte[] GetFont(string faceName) => File.ReadAllBytes(ConfigHelper.GetString("ReportFontFile") ?? "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf");
        }
    }
}
