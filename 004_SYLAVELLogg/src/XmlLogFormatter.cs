using System;
using System.Xml;
using log4net.Layout;

namespace SYLAVEL.Logg
{
    public class XmlLogFormatter : XmlLayoutBase
    {
        protected override void FormatXml(XmlWriter writer, log4net.Core.LoggingEvent loggingEvent)
        {
            // define the base level tag
            writer.WriteStartElement("LogEntry");

            // write out the log level
            writer.WriteStartElement("Level");
            writer.WriteString(loggingEvent.Level.ToString());
            writer.WriteEndElement();

            // write the log message
            writer.WriteStartElement("Message");
            // WriteString escapes markup characters, so messages cannot break the XML.
            writer.WriteString(loggingEvent.RenderedMessage);
            writer.WriteEndElement();

            // write the log exception
            writer.WriteStartElement("Exception");
            // The Exception element is always written, empty when there is no exception, so every
            // entry has the same three children.
            if (loggingEvent.ExceptionObject != null)
                writer.WriteString(loggingEvent.ExceptionObject.Message);
            writer.WriteEndElement();

            // close the base level tag
            writer.WriteEndElement();
        }
    }
}
