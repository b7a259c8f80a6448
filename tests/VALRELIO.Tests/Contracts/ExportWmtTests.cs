using System;
using System.Globalization;
using System.IO;
using System.Threading;
using CsvHelper;
using VALRELIO.Contracts.Helpers;
using VALRELIO.Contracts.Model;
using Xunit;

namespace VALRELIO.Tests.Contracts
{
    public class ExportWmtTests
    {
        [Fact]
        public void Export_WritesMappedColumns_WhoseDatesReadBack()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                var patient = new Patient { FirstName = "Ann", LastName = "Lee", DateOfBirth = new DateOfBirth(Month.Apr, 1, 1980) };
                var result = new WmtResult(patient, null) { TestDate = new DateTime(2020, 5, 6, 14, 30, 0), IRScoreRatio = 0.925m };
                var writer = new StringWriter();
                using (var csv = new CsvWriter(writer))
                {
                    csv.Configuration.RegisterClassMap<ExportWmtMap>();
                    csv.WriteRecords(new[] { new ExportWmt(result) });
                }

                var lines = writer.ToString().Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
                Assert.StartsWith("Last Name,First Name,Gender,Date Of Birth,Education,Test Date/Time,Diagnosis,Subcategory,Specify Other,IR,", lines[0]);
                var fields = lines[1].Split(',');
                Assert.Equal(new[] { "Lee", "Ann", "?", "4/1/1980", "?" }, new[] { fields[0], fields[1], fields[2], fields[3], fields[4] });
                Assert.Equal("92.5", fields[9]);
                var converter = new DateTimeConverter();
                Assert.Equal(new DateTime(1980, 4, 1), converter.ConvertFromString(fields[3], null, null));
                Assert.Equal(result.TestDate, converter.ConvertFromString(fields[5], null, null));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
