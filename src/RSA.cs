using System;
using System.Diagnostics;
using System.Reflection;

class RSA
{
        /// <summary>
        /// Expects base64 DER SubjectPublicKeyInfo, a SEQUENCE holding the algorithm and a BIT
        /// STRING that wraps a SEQUENCE of modulus and exponent.
        /// </summary>
        public static void SimpleParseASN1(string publicKey, ref byte[] modulus, ref byte[] exponent) {
                // Package the byte[] into the minimum ASN.1 packet 
                byte[] publicKeyProper = Convert.FromBase64String(publicKey);
        
                // Instantiate in ASN.1 from MonoSecurity.dll parsing algorithm. 
                Type typeOfASN1 = Type.GetType("Mono.Security.ASN1"); 
                ConstructorInfo constructorASN1 = typeOfASN1.GetConstructor(new Type[] { typeof(byte[]) }); 
                PropertyInfo valueData = typeOfASN1.GetProperty("Value"); 
                PropertyInfo itemProperty = typeOfASN1.GetProperty("Item"); 
                
                // Parse the outer sequence and take its second element
                object innerASN1 = constructorASN1.Invoke(new object[] { publicKeyProper });
                // Index 1 is the BIT STRING after the algorithm identifier.
                object innerASN2 = itemProperty.GetValue(innerASN1, new object[] { 1 });
                
                // Get ASN.1 value for further processing 
                byte[] input = (byte[]) valueData.GetValue(innerASN2, null);
                // The first BIT STRING byte is the unused-bits count. Dropping it leaves the inner
                // SEQUENCE.
                byte[] input2 = new byte[input.Length - 1]; 
                
                // Skip the leading byte of the bit string
                Array.Copy(input, 1, input2, 0, input.Length - 1);

                // Process public key sequence into modulus and exponent
                innerASN1 = constructorASN1.Invoke(new object[] { input2 });
                // The DER INTEGER bytes may include a leading 0x00 that keeps the value positive.
                object modASN = itemProperty.GetValue(innerASN1, new object[] { 0 });
                object expASN = itemProperty.GetValue(innerASN1, new object[] { 1 });

                // Assign the values to the references of this method.
                modulus = (byte[])valueData.GetValue(modASN, null);
                exponent = (byte[])valueData.GetValue(expASN, null); 
        }
}
