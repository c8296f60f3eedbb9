/*
 * Names four line-ending options: System, CR, LF and CRLF.
 */
using System.Security.Cryptography.X509Certificates;

namespace Cydevex
{
    enum NewLine
    {
        System,
        CR,
        LF,
        CRLF
    }
}
