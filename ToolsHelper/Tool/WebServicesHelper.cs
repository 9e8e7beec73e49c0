/*
 * Builds a SOAP 1.1 envelope for one web method, posts it over HTTP and returns the method's
 * Result element as a document of its own. Each parameter becomes a child element of the method
 * element in the service namespace, with its value written as text through Convert.ToString.
 * Network and HTTP errors are not caught, so callers see them as exceptions.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Xml;

namespace ToolsHelper.Tool
{
    public static class WebServicesHelper
    {
        private const string ServiceNamespace = "http://tempuri.org/";

        /// <summary>
        /// Posts a SOAP 1.1 call of methodName with pars (null: none) to url and returns the
        /// reply's methodName + "Result" element as a document, or null when the reply has none.
        /// A failed call throws.
        /// </summary>
        public static XmlDocument QuerySoapWebService(string url, string methodName, Hashtable pars)
        {
            XmlDocument request = new XmlDocument();
            // The empty Body is the envelope's first child, which is where the method element is
            // appended once its parameters are in place.
            request.LoadXml("<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body /></soap:Envelope>");
            XmlElement method = request.CreateElement(methodName, ServiceNamespace);
            if (pars != null)
            {
                foreach (DictionaryEntry par in pars)
                {
                    // Hashtable order is not fixed, so the parameter elements may appear in any
                    // order; a null value becomes empty text.
                    method.AppendChild(request.CreateElement(par.Key.ToString(), ServiceNamespace)).InnerText = Convert.ToString(par.Value);
                }
            }
            request.DocumentElement.FirstChild.AppendChild(method);

            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url);
            webRequest.Method = "POST";
            webRequest.ContentType = "text/xml; charset=utf-8";
            webRequest.Headers.Add("SOAPAction", "\"" + ServiceNamespace + methodName + "\"");
            using (Stream stream = webRequest.GetRequestStream())
            {
                request.Save(stream);
            }
            XmlDocument reply = new XmlDocument();
            using (WebResponse response = webRequest.GetResponse())
            using (Stream stream = response.GetResponseStream())
            {
                reply.Load(stream);
            }
            // The search runs over the whole reply by local name and namespace, so the element is
            // found however deeply it is nested. Indexing an empty node list gives null rather
            // than throwing.
            XmlNode result = reply.GetElementsByTagName(methodName + "Result", ServiceNamespace)[0];
            if (result == null) return null;
            XmlDocument resultDoc = new XmlDocument();
            // ImportNode copies the element into the new document, because a node can only be
            // appended to the document that owns it.
            resultDoc.AppendChild(resultDoc.ImportNode(result, true));
            return resultDoc;
        }
    }
}
