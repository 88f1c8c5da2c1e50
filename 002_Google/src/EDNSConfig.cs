/*
 * Declares a two-member enum, CdnDNS then LoginDNS, valued zero and one by default.
 */
using System.Security.Cryptography;
using UnityEngine;

public enum EDNSConfig
{
    CdnDNS,
    LoginDNS,
}
