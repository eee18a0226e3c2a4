/*
 * Describes how a document body is packed. The packing comes either from a received Content-Type
 * through ParseType, or is chosen for sending through the AttachmentType constructor. Mime and
 * Dime read the boundary and type from it, and IsMultipart tells whether either applies.
 */
using System;

namespace Seldelio.Comm.intern.Http.Element
{
    /// <summary>
    /// The Content-Type of a document as far as the body's packing goes: a single part, MIME
    /// multipart ("multipart/...; boundary=...") or DIME records ("application/dime").
    /// </summary>
    public class HTTPDocumentType
    {
        private const string DIME_CONTENT_TYPE = "application/dime";
        private const string MULTIPART = "multipart/";
        private const string BOUNDARY = "boundary";

        private string m_contentType;
        private bool m_multipart;
        /// <summary>
        /// MIME is the default, so an instance that is not multipart still reports MIME.
        /// </summary>
        private AttachmentType m_attachmentType = AttachmentType.MIME;
        private string m_boundary;

        public HTTPDocumentType()
        {
        }

        /// <summary>
        /// A multipart type for writing; MIME gets a new boundary.
        /// </summary>
        public HTTPDocumentType(AttachmentType attachmentType)
        {
            m_multipart = true;
            m_attachmentType = attachmentType;
            if (attachmentType == AttachmentType.DIME)
            {
                m_contentType = DIME_CONTENT_TYPE;
            }
            else
            {
                // Format N gives the GUID as 32 hex digits without hyphens; DIME gets no boundary.
                m_boundary = "=_" + Guid.NewGuid().ToString("N");
                m_contentType = "multipart/related; boundary=\"" + m_boundary + "\"";
            }
        }

        /// <summary>
        /// Fields a branch does not set keep their earlier values. "multipart/related;
        /// type=\"text/xml\"; boundary=\"xyz\"" gives boundary xyz and multipart true.
        /// "multipart/mixed" with no boundary gives multipart false, and "text/xml" returns early.
        /// </summary>
        public void ParseType(string contentType)
        {
            m_contentType = contentType;
            string[] items = contentType.Split(';');
            string mediaType = items[0].Trim();
            if (mediaType.Equals(DIME_CONTENT_TYPE, StringComparison.OrdinalIgnoreCase))
            {
                m_multipart = true;
                m_attachmentType = AttachmentType.DIME;
                return;
            }
            if (!mediaType.StartsWith(MULTIPART, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }
            for (int i = 1; i < items.Length; i++)
            {
                int assignment = items[i].IndexOf('=');
                // Parameter names are compared ignoring case. If boundary appears more than once
                // the last one wins, and surrounding quotes are removed.
                if (assignment > 0 && items[i].Substring(0, assignment).Trim().Equals(BOUNDARY, StringComparison.OrdinalIgnoreCase))
                {
                    m_boundary = items[i].Substring(assignment + 1).Trim().Trim('"');
                }
            }
            m_multipart = m_boundary != null;
            m_attachmentType = AttachmentType.MIME;
        }

        public bool IsMultipart()
        {
            return m_multipart;
        }

        public AttachmentType GetAttachmentType()
        {
            return m_attachmentType;
        }

        public string GetBoundary()
        {
            return m_boundary;
        }

        public string GetContentType()
        {
            return m_contentType;
        }
    }
}
