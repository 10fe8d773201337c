/*
 * Manages one alias in the Android keystore. It creates an RSA key pair that needs user
 * authentication and becomes invalid when biometric enrollment changes, and it reads, deletes and
 * signs with that key. InitCipher loads the private key into a SHA256withRSA Signature kept in
 * _signature. GetSignature later signs with that signature unless NewCertificate is set, in which
 * case signing goes through BouncyKeyHelper. Failures in deletion, initialization and signing come
 * back as false or null rather than exceptions, and most are reported to App Center Crashes.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using Android.Content;
using Android.Security.Keystore;
using Java.Math;
using Java.Security;
using Java.Security.Spec;
using Java.Util;
using Javax.Security.Auth.X500;
using Microsoft.AppCenter.Crashes;

namespace RalreLia.Droid.Biometrics
{
    public class PlatformEncryptionKeyHelper
    {
        public readonly KeyStore _androidKeyStore;
        private readonly Context _context;
        public readonly string _keyName;
        /// <summary>
        /// Set by InitCipher and reused by GetSignature; it is null until InitCipher succeeds and
        /// again after InitCipher fails.
        /// </summary>
        private Signature _signature;
        private static readonly string KEYSTORE_NAME = "AndroidKeyStore";
        /// <summary>
        /// RSA modulus size in bits for CreateKeyPair; it must be set before that call to take
        /// effect.
        /// </summary>
        public int KeySize { get; set; } = 2048;

        /// <summary>
        /// When non-null, GetSignature signs with this certificate through BouncyKeyHelper and does
        /// not touch the keystore signature.
        /// </summary>
        public X509Certificate2 NewCertificate = null;

        /// <summary>
        /// Leaves _androidKeyStore and _keyName null, so the keystore methods need an instance
        /// built with the other constructor.
        /// </summary>
        public PlatformEncryptionKeyHelper()
        {
        }

        public PlatformEncryptionKeyHelper(Context context, string keyName)
        {
            _context = context;
            // Lower-cased with the invariant culture, so "Alice" and "alice" name the same alias;
            // a null keyName throws here.
            _keyName = keyName.ToLowerInvariant();

            _androidKeyStore = KeyStore.GetInstance(KEYSTORE_NAME);
            // Load(null) is required before the AndroidKeyStore provider can be queried; it takes
            // no stream or password.
            _androidKeyStore.Load(null);
            _signature = null;
        }

        /// <summary>
        /// Returns true when the alias was deleted, false when it is absent, blank or another Java
        /// exception occurs; only the blank and exception cases are reported to Crashes.
        /// </summary>
        public bool DeleteKey()
        {
            Dictionary<string, string> prop = new Dictionary<string, string>();
            prop.Add("Catch Type", "DeleteKey Failure");
            string sError;

            if (string.IsNullOrWhiteSpace(_keyName))
            {
                sError = "DeleteKey Error - Null Key Passed";
                prop.Add("Error Message", sError);
            }
            else
            {
                try
                {
                    if (!_androidKeyStore.ContainsAlias(_keyName))
                        return false;

                    _androidKeyStore.DeleteEntry(_keyName);

                    // Below API level 28 the keystore is also stored; an
                    // UnsupportedOperationException from that call is caught below and still
                    // counts as success, because the entry is already deleted.
                    if ((int)Android.OS.Build.VERSION.SdkInt < 28)
                        _androidKeyStore.Store(null);

                    return true;
                }
                catch (Java.Lang.UnsupportedOperationException _ex)
                {
                    System.Console.WriteLine("Expected Exception for Android 8.x and earlier = " + _ex.Message);
                    return true;
                }
                catch (Java.Lang.Exception ex)
                {
                    sError = "DeleteKey Error - Key =" + _keyName + "=";
                    prop.Add("Error Message", sError);
                    prop.Add("Exception Message", ex.Message);
                }
            }

            Crashes.TrackError(new Exception("DeleteKey Exception"), prop);
            return false;
        }

        public bool KeysExist()
        {
            return _androidKeyStore.ContainsAlias(_keyName);
        }

        /// <summary>
        /// Returns null when the alias is missing; AndroidKeyStore entries are read with a null
        /// password.
        /// </summary>
        public IKey GetPrivateKey()
        {
            if (!_androidKeyStore.ContainsAlias(_keyName))
                return null;

            return _androidKeyStore.GetKey(_keyName, null);
        }

        public void DeleteAllProfiles()
        {
        }

        /// <summary>
        /// Wraps the certificate's DER encoding in a .NET X509Certificate2, or returns null when
        /// the alias is missing.
        /// </summary>
        public X509Certificate2 GetCertificate()
        {
            if (!_androidKeyStore.ContainsAlias(_keyName))
                return null;

            return new X509Certificate2(_androidKeyStore.GetCertificate(_keyName).GetEncoded());
        }

        /// <summary>
        /// Rebuilds the certificate's public key through its algorithm's KeyFactory from an X.509
        /// key spec and returns its encoding, or null when the alias is missing.
        /// </summary>
        public byte[] GetEncodedPublicKey()
        {
            if (!_androidKeyStore.ContainsAlias(_keyName))
                return null;

            var certPub = _androidKeyStore.GetCertificate(_keyName).PublicKey;
            var generator = KeyFactory.GetInstance(certPub.Algorithm);
            var keySpec = new X509EncodedKeySpec(certPub.GetEncoded());
            var publicKey = generator.GeneratePublic(keySpec);

            return publicKey.GetEncoded();
        }

        public void CreateKeyPair()
        {
            // Clears any existing key under this alias so generation replaces it; the delete
            // result is not checked.
            DeleteKey();

            var generator = KeyPairGenerator.GetInstance(KeyProperties.KeyAlgorithmRsa, KEYSTORE_NAME);
            // A random 120-bit probable prime becomes the serial number of the certificate the
            // keystore issues for the pair.
            var serial = BigInteger.ProbablePrime(120, new Java.Util.Random());

            // The key allows encryption, decryption, signing and verifying with PKCS#1 padding and
            // SHA-256 or SHA-512. Private-key use needs user authentication, and a change in
            // biometric enrollment makes the key unusable, which InitCipher then reports through
            // its flag.
            var builder = new KeyGenParameterSpec.Builder(_keyName, KeyStorePurpose.Encrypt | KeyStorePurpose.Decrypt | KeyStorePurpose.Sign | KeyStorePurpose.Verify)
                .SetCertificateSubject(new X500Principal("CN=" + _keyName))
                .SetInvalidatedByBiometricEnrollment(true)
                .SetCertificateSerialNumber(serial)
                .SetUserAuthenticationRequired(true)
                .SetBlockModes(KeyProperties.BlockModeEcb)
                .SetEncryptionPaddings(KeyProperties.EncryptionPaddingRsaPkcs1)
                .SetDigests(KeyProperties.DigestSha256, KeyProperties.DigestSha512)
                .SetSignaturePaddings(KeyProperties.SignaturePaddingRsaPkcs1)
                .SetRandomizedEncryptionRequired(false)
                .SetKeySize(KeySize);

            generator.Initialize(builder.Build());
            generator.GenerateKeyPair();
        }

        /// <summary>
        /// Returns a new SHA256withRSA Signature on every call; a missing algorithm is rethrown as
        /// a Java RuntimeException.
        /// </summary>
        public Java.Security.Signature ProvidesSignature(KeyStore keyStore)
        {
            try
            {
                return Java.Security.Signature.GetInstance("SHA256withRSA");
            }
            catch (NoSuchAlgorithmException e)
            {
                throw new Java.Lang.RuntimeException("Failed to get an instance of Signature", e);
            }
        }

        /// <summary>
        /// With NewCertificate set, signs through BouncyKeyHelper using algorithm; otherwise it
        /// signs with SHA256withRSA from the keystore and ignores algorithm. Any failure returns
        /// null.
        /// </summary>
        public byte[] GetSignature(byte[] content, string algorithm)
        {
            Java.Security.Signature signature;

            if (NewCertificate != null)
            {
                try
                {
                    return BouncyKeyHelper.SignData(NewCertificate, content, algorithm);
                }
                catch (Java.Lang.Exception ex)
                {
                    System.Console.WriteLine("Signing Failure invalidated = " + ex.Message);
                    Dictionary<string, string> prop = new Dictionary<string, string>();
                    prop.Add("Catch Type", "Signing Failure using the New Certificate");
                    prop.Add("Build Version", MainApplication.DroidVersion);
                    prop.Add("KeyName", _keyName);
                    prop.Add("Message", ex.Message);
                    prop.Add("Android Device", Android.OS.Build.Model);
                    Crashes.TrackError(ex, prop);

                    return null;
                }
            }
            else
            {
                // Without a signature from InitCipher, a fresh one is initialized from the
                // keystore for this call only and is not saved into _signature.
                if (_signature == null)
                {
                    try
                    {
                        // A missing alias yields null, which is turned into a KeyStoreException so
                        // the catch below reports it.
                        var privateKey = (KeyStore.PrivateKeyEntry)_androidKeyStore.GetEntry(_keyName, null);
                        if (privateKey == null)
                            throw new Java.Security.KeyStoreException("No key entry for alias " + _keyName);

                        signature = ProvidesSignature(_androidKeyStore);
                        signature.InitSign(privateKey.PrivateKey);
                    }
                    catch (Java.Lang.Exception ex)
                    {
                        System.Console.WriteLine("Signing Failure invalidated = " + ex.Message);
                        Dictionary<string, string> prop = new Dictionary<string, string>();
                        prop.Add("Catch Type", "Signing Failure");
                        prop.Add("Build Version", MainApplication.DroidVersion);
                        prop.Add("KeyName", _keyName);
                        prop.Add("Message", ex.Message);
                        prop.Add("Android Device", Android.OS.Build.Model);
                        Crashes.TrackError(ex, prop);

                        return null;
                    }
                }
                else
                {
                    // Reuses the signature InitCipher prepared; Sign resets it to its initialized
                    // state, so it can sign again.
                    signature = _signature;
                }

                try
                {
                    signature.Update(content);
                    return signature.Sign();
                }
                catch (Java.Lang.Exception ex)
                {
                    // Failures during update or sign are only written to the console, not reported
                    // to Crashes, and the caller gets null.
                    System.Console.WriteLine("Error Signing (Key Upgrade will be forced) = " + ex.Message);

                    return null;
                }
            }
        }

        /// <summary>
        /// Returns the initialized Signature as an object, or null with bInitSignError true after
        /// any Java exception, including a missing alias.
        /// </summary>
        public object InitCipher(out bool bInitSignError)
        {
            bInitSignError = false;
            try
            {
                _signature = ProvidesSignature(_androidKeyStore);

                _androidKeyStore.Load(null);
                var privateKey = (KeyStore.PrivateKeyEntry)_androidKeyStore.GetEntry(_keyName, null);
                if (privateKey == null)
                    throw new Java.Security.KeyStoreException("No key entry for alias " + _keyName);

                _signature.InitSign(privateKey.PrivateKey);
            }
            catch (Java.Lang.Exception ex)
            {
                _signature = null;

                System.Console.WriteLine("Fingerprint invalidated = " + ex.Message);

                Dictionary<string, string> prop = new Dictionary<string, string>();
                prop.Add("Catch Type", "Fingerprint invalidated");
                prop.Add("KeyName", _keyName);
                prop.Add("Message", ex.Message);
                prop.Add("Android Device", Android.OS.Build.Model);
                Crashes.TrackError(ex, prop);

                bInitSignError = true;
            }

            return _signature;
        }
    }
}
