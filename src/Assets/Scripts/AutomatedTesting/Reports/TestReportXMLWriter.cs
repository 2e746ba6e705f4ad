/*
 * Serializes a TestSuiteReport into a JUnit-style XML document, either to a file path or to a
 * returned string. Both entry points create an XmlWriter and hand it to the XmlWriter overload.
 * That overload emits one testsuite element with the totals, then one testcase element for each
 * TestReport in list order.
 */
using System.Xml;
using System.IO;

namespace Assets.Scripts.AutomatedTesting.Reports
{
    public class TestReportXMLWriter
    {


        public TestReportXMLWriter()
        {
        }

        public static void WriteXML(string filePath, TestSuiteReport report)
        {
            using (XmlWriter writer = XmlWriter.Create(filePath))
            {
                WriteXML(writer, report);
            }
        }

        public static string GenerateXML(TestSuiteReport report)
        {
            using (StringWriter sw = new StringWriter())
            {
                // The XmlWriter is disposed before sw is read, which flushes its buffered output;
                // reading sw inside the inner using could return incomplete XML.
                using (XmlWriter writer = XmlWriter.Create(sw))
                {
                    WriteXML(writer, report);
                }
                return sw.ToString(); // Your XML
            }
        }
            
        public static void WriteXML(XmlWriter writer, TestSuiteReport report)
        {
            writer.WriteStartDocument();
                // All attributes of an element must be written before any child element, so the
                // suite totals come first and the testcase loop follows.
                writer.WriteStartElement("testsuite");
                writer.WriteAttributeString("name", report.Name);
                writer.WriteAttributeString("tests", report.NumTests.ToString());
                writer.WriteAttributeString("errors", report.NumErrors.ToString());
                writer.WriteAttributeString("failures", report.NumFailures.ToString());
                writer.WriteAttributeString("skipped", report.NumSkipped.ToString());
                // Time is the sum of the case durations, computed from the list at this moment.
                writer.WriteAttributeString("time", report.Time.ToString());

                foreach (TestReport testReport in report.TestReports)
                {
                    writer.WriteStartElement("testcase");
                    writer.WriteAttributeString("name", testReport.Name);
                    writer.WriteAttributeString("classname", testReport.ClassName);
                    writer.WriteAttributeString("time", testReport.Duration.ToString());

                    // Passed adds no child, Skipped adds an empty skipped element, and Error and
                    // Failure each add an element that carries the message and type.
                    switch (testReport.Result)
                    {
                        case TestReport.ResultEnum.Passed:
                            break;
                        case TestReport.ResultEnum.Skipped:
                            writer.WriteElementString("skipped", string.Empty);
                            break;
                        case TestReport.ResultEnum.Error:
                            writer.WriteStartElement("error");
                            writer.WriteAttributeString("message", testReport.ErrorMessage);
                            writer.WriteAttributeString("type", testReport.ErrorType);
                            writer.WriteEndElement();
                            break;
                        case TestReport.ResultEnum.Failure:
                            writer.WriteStartElement("failure");
                            writer.WriteAttributeString("message", testReport.ErrorMessage);
                            writer.WriteAttributeString("type", testReport.ErrorType);
                            writer.WriteEndElement();
                            break;
                    }
                    // system-out and system-err are written for every case whatever its result,
                    // with the logs wrapped in CDATA so any markup in them is not parsed.
                    writer.WriteStartElement("system-out");
                    writer.WriteCData(testReport.SystemOutLog);
                    writer.WriteEndElement();

                    writer.WriteStartElement("system-err");
                    writer.WriteCData(testReport.SystemErrorLog);
                    writer.WriteEndElement();
                    // Closes the testcase element opened for this report.
                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
            writer.WriteEndDocument();
        }

    }
}
