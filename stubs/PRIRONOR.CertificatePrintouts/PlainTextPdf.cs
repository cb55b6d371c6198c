// Stand-in for the certificate printout engine (PRIRONOR.CertificatePrintouts), the maker's
// renderer, which can't be had: writes text lines as an uncompressed PDF, 60 lines a page, in
// Courier, long lines wrapped.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace PRIRONOR.CertificatePrintouts
{
    internal static class PlainTextPdf
    {
        private const int LinesPerPage = 60;
        private const int Columns = 110;

        public static void Write(Stream output, IEnumerable<string> lines)
        {
            var wrapped = lines.SelectMany(Wrap).ToList();
            var pages = Enumerable.Range(0, (wrapped.Count + LinesPerPage - 1) / LinesPerPage)
                .Select(x => wrapped.Skip(x * LinesPerPage).Take(LinesPerPage)).ToList();
            var objects = new List<string>
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                $"<< /Type /Pages /Kids [{string.Join(" ", pages.Select((x, i) => $"{4 + 2 * i} 0 R"))}] /Count {pages.Count} >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Courier /Encoding /WinAnsiEncoding >>",
            };
            foreach (var page in pages)
            {
                var content = "BT /F1 8 Tf 11 TL 36 806 Td " +
                              string.Concat(page.Select(x => "(" + x.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)") + ") Tj T* ")) + "ET";
                objects.Add($"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents {objects.Count + 2} 0 R >>");
                objects.Add($"<< /Length {content.Length} >>\nstream\n{content}\nendstream");
            }

            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (var i = 0; i < objects.Count; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
            }

            var xref = pdf.Length;
            pdf.Append($"xref\n0 {objects.Count + 1}\n0000000000 65535 f \n");
            offsets.ForEach(x => pdf.Append($"{x:D10} 00000 n \n"));
            pdf.Append($"trailer\n<< /Size {objects.Count + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            var bytes = Encoding.Latin1.GetBytes(pdf.ToString());
            output.Write(bytes, 0, bytes.Length);
        }

        private static IEnumerable<string> Wrap(string line)
        {
            line = new string(line.Select(x => x > 255 ? '?' : x < ' ' ? ' ' : x).ToArray());
            do
            {
                yield return line.Length > Columns ? line.Substring(0, Columns) : line;
                line = line.Length > Columns ? "    " + line.Substring(Columns) : null;
            }
            while (line != null);
        }
    }
}
