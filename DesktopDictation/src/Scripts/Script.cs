/*
 * Holds a script's language, source code and signature, validates them, and runs the script
 * through a runner chosen by language. IsValid checks the language against four supported names,
 * requires code, and then verifies a base64 DSA signature over the UTF-8 code bytes with the
 * embedded public key. Run creates a WSH runner for JScript or VBScript, or a .NET runner for C#
 * or VB.NET, on first use and keeps it, so Stop and ProcessResult forward to the runner made by
 * the first Run. GetJsonFromObject and GetObjectFromJson convert to and from a list of
 * single-entry dictionaries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace DesktopDictation.Scripts
{
    public class Script
    {
        // Public key used to verify native script code signatures
        private const string PUBLIC_KEY_XML =
"<DSAKeyValue>" +
"<P>yBAHE9KSCY0HpS2pIHslG2vdH0ZA6zGK32B0JB9FPYIt2t+DeObSI47JefE2lMK9LQpTha0z5uaXkwaItM+Ta14s/WsTNbZM1lwt6S5SMxEwziuUPJ12tc7iYEdOoYhZAt0lW4zBpUMdHuQJzLLxthE9P8iHzsLlPDI5ul/I7R8=" +
"</P>" +
"<Q>2PXZDNIevv1u7ifK2/q4sTSI1RU=" +
"</Q>" +
"<G>lYp2qXa1f14KlsK6jXKdTl2H5y6MXUcUxF3h7wnLt6BZsX8rMJs/QW2rp1h6zeHNjPL2YDgBiaAXq7A030uCWP2BubFS8ywgEbw3VCA3aXtX/hwTAld5Xn0ERHVhg06bEviNEhrIuYejhNhNYCInh/wbYtBYnMNoM4m3gWrIsvU=" +
"</G>" +
"<Y>fRA5Nbdsiu66nT+3F87szu/4p2XJWULYaCQ3hJyflHMnBD5L6gT1T26IbwIsAXSH4eAedDWsje4IynDE1T9eX+ylZbyNB0qjeqE3f7xhhSt6dYUae4BlpZtErlSVOF7L12OsbcS1/bsjSn6mcSbk4GK7tKJvbAPlD/0arAawjDU=" +
"</Y>" +
"<J>7A/LogxNGJNnIO7GQXPzkLlNYh6sEYCwSpPeEjl1sD8/8+nrT3yJSTCQhDyuxDVWcawnYJDQSpLuu519sspE6OIkEUC8+ghLncC3FPbQaVibiid6eQU7W8F++uRwkEIhcfpn7SjfDl98Pxwm" +
"</J>" +
"<Seed>+9pAVyUQkwPA5SvrvYsonbtVSwM=" +
"</Seed>" +
"<PgenCounter>Zw==" +
"</PgenCounter>" +
"</DSAKeyValue>";

        /// <summary>
        /// Created on the first Run and kept; changing Language afterwards does not replace it.
        /// Stop and ProcessResult must follow a Run, since they use it without a null check.
        /// </summary>
        private ScriptRunner _scriptRunner;

        public string Language { get; set; }
        public string Code { get; set; }
        public string Signature { get; set; }

        public Script() : this(null, null, null)
        {
        }

        public Script(string language, string code, string signature)
        {
            Language = language;
            Code = code;
            Signature = signature;
        }

        public bool IsValid(out string errorMessage)
        {
            errorMessage = null;
            // Checks run in order and stop at the first failure, so the signature is only checked
            // once the language and code are present.
            if (string.IsNullOrEmpty(Language))
            {
                errorMessage = "Script language is required";
            }
            else if (Language != "JScript" && Language != "VBScript" && 
                     Language != "C#" && Language != "VB.NET")
            {
                errorMessage = "Script language is not supported.  Supported languages are JScript, VBScript, C#, and VB.NET.";
            }
            else if (string.IsNullOrEmpty(Code))
            {
                errorMessage = "Script code is required";
            }
            else if (!VerifySignature())
            {
                errorMessage = "Script signature verification failed";
            }

            return string.IsNullOrEmpty(errorMessage);
        }

        /// <summary>
        /// Convenience overload that discards the error message.
        /// </summary>
        public bool IsValid()
        {
            string _;
            return IsValid(out _);
        }

        public bool VerifySignature()
        {
            // An empty or null Signature leaves this false, so an unsigned script never verifies.
            bool verified = false;

            bool isEmptySignature = string.IsNullOrEmpty(Signature);
            if (!isEmptySignature)
            {
                using (DSACryptoServiceProvider dsa = new DSACryptoServiceProvider())
                {
                    // Keeps the imported public key out of the Windows key container, so it lasts
                    // only as long as this provider.
                    dsa.PersistKeyInCsp = false;
                    dsa.FromXmlString(PUBLIC_KEY_XML);
                    // Code must be non-null here; IsValid checks that before it calls this method.
                    byte[] codeToVerify = Encoding.UTF8.GetBytes(Code);
                    // A signature that is not base64, or not a DSA signature at all, does not
                    // verify either.
                    try
                    {
                        byte[] signature = Convert.FromBase64String(Signature);
                        verified = dsa.VerifyData(codeToVerify, signature);
                    }
                    catch (Exception e) when (e is FormatException || e is CryptographicException)
                    {
                        verified = false;
                    }
                }
            }

            return verified;
        }

        public Script CloneDeep()
        {
            // Strings are immutable, so copying the three references is a full copy; the clone
            // starts without a runner.
            Script clone = new Script(Language, Code, Signature);
            return clone;
        }

        /// <summary>
        /// Overwrites the three properties only; an already-created runner is kept and still
        /// matches the old language.
        /// </summary>
        public void Copy(Script script)
        {
            Language = script.Language;
            Code = script.Code;
            Signature = script.Signature;
        }

        public bool IsSameAs(Script script)
        {
            // Code is not compared, so two scripts with equal Language and Signature count as the
            // same even if their code differs.
            bool isSame = (script != null)
                        && (Signature == script.Signature)
                        && (Language == script.Language);
            return isSame;
        }

        public ArrayList GetJsonFromObject()
        {
            // Each property goes in its own one-entry dictionary, in the order Language, Code,
            // Signature.
            ArrayList props = new ArrayList
            {
                new Dictionary<string, object> {{"Language", Language}},
                new Dictionary<string, object> {{"Code", Code}}, 
                new Dictionary<string, object> {{"Signature", Signature}}
            };

            return props;
        }

        public Script GetObjectFromJson(ArrayList props)
        {
            // Returns a new Script and leaves this instance unchanged; missing keys leave the
            // matching property null.
            Script script = new Script();

            foreach (object item in props)
            {
                if (item is Dictionary<string, object>)
                {
                    // Get the sections script props, such as Language, Code, and Signature
                    Dictionary<string, object> scriptProps = (Dictionary<string, object>)item;
                    // Only the first matching key in each dictionary is read, in the order
                    // Language, Code, Signature, so a dictionary holding both Language and Code
                    // sets only Language.
                    if (scriptProps.ContainsKey("Language"))
                    {
                        // A non-string value throws InvalidCastException; a null value is
                        // accepted.
                        script.Language = (String)scriptProps["Language"];
                    }
                    else if (scriptProps.ContainsKey("Code"))
                    {
                        script.Code = (String)scriptProps["Code"];
                    }
                    else if (scriptProps.ContainsKey("Signature"))
                    {
                        script.Signature = (String)scriptProps["Signature"];
                    }
                }
            }

            return script;
        }

        public void Run(IFieldManagerScript fieldManagerScript, ScriptUtils scriptUtils)
        {
            // Only the four languages accepted by IsValid select a runner, so callers should
            // validate before running.
            if (_scriptRunner == null)
            {
                switch (Language)
                {
                    case "JScript":
                    case "VBScript":
                        _scriptRunner = new WSHScriptRunner();
                        break;
                    case "C#":
                    case "VB.NET":
                        _scriptRunner = new DotNetScriptRunner();
                        break;
                }
            }

            // Hands the same runner to scriptUtils before running, so both refer to it during the
            // run.
            scriptUtils.SetScriptRunner(_scriptRunner);

            _scriptRunner.Run(this, fieldManagerScript, scriptUtils);
        }

        public void Stop()
        {
            _scriptRunner.Stop();
        }

        public void ProcessResult(string fieldId, string resultDetailJson)
        {
            _scriptRunner.ProcessResult(fieldId, resultDetailJson);
        }
    }
}
