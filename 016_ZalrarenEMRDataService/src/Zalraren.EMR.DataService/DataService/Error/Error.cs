/*
 * Defines exception types derived from ZalrarenException for authorization token and document
 * metadata failures. Each type has a parameterless constructor that passes a fixed Korean default
 * message to the base, and a string constructor that passes the caller's text instead.
 */
using System;

namespace Zalraren.EMR.DataService.Error
{
    public class AuthorizationTokenException : ZalrarenException
    {
        public AuthorizationTokenException() : base("누리 인증 토큰값이 잘못되었습니다.") { }

        public AuthorizationTokenException(string message) : base(message) { }
    }

    [Serializable]
    public class AuthorizationTokenNullException : ZalrarenException
    {
        private const string message = "누리 인증 토큰값이 없습니다.";
        public AuthorizationTokenNullException() : base(message) { }

        /// <summary>
        /// Builds the message as the default text, a CRLF, a label, then the given token name, so
        /// the name appears on its own second line.
        /// </summary>
        public AuthorizationTokenNullException(string name) : base(string.Format("{0}\r\n토큰종류 : {1}",message, name))
        {}
    }

    [Serializable]
    public class DuplicateMetadataException : ZalrarenException
    {
        private const string message = "이미 등록된 메타데이터가 존재합니다.";
        public DuplicateMetadataException() : base(message) { }

        public DuplicateMetadataException(string message) : base(message)
        {}
    }

    [Serializable]
    public class MetadataNotFoundException : ZalrarenException
    {
        private const string message = "서류 메타데이터를 찾을 수 없습니다. \r\n서류 메타데이터 등록 후 사용해주세요.";
        public MetadataNotFoundException() : base(message) { }

        public MetadataNotFoundException(string message) : base(message)
        {}
    }
}
