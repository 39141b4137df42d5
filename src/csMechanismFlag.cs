/*
 * Turns an 8-character hexadecimal flags string into a comma-separated list of CKF_ mechanism flag
 * names. Only the characters at positions 7, 5, 4, 3 and 0 are read. Each of positions 5, 4 and 3
 * is a hex digit whose four bits each name one flag, while position 7 only knows '1' and position
 * 0 only knows '8'.
 */
using System;

namespace TaltaFen
{
    class csMechanismFlag
    {
        public csMechanismFlag()
        { }

        /// <summary>
        /// Expects at least eight characters, with hex letters in uppercase. A shorter string
        /// throws on c[7], and a lowercase letter matches no case and adds nothing. Positions 1, 2
        /// and 6 are ignored. For "80001000", c[4] = '1' adds CKF_SIGN_RECOVER and c[0] = '8' adds
        /// CKF_EXTENSION, which gives "CKF_SIGN_RECOVER, CKF_EXTENSION". All zeros give an empty
        /// string.
        /// </summary>
        public string Sayi(string sayi)
        {
            string flag = string.Empty;
            char[] c = sayi.ToCharArray();
            char cValue;

            // The last character is the lowest digit; only '1' is named here, and any other value
            // at this position is dropped.
            cValue = c[7];
            switch (cValue)
            {
                case '0':
                    break;
                case '1':
                    flag += "CKF_HW";
                    break;
            }

            // Names are gathered with spaces and commas between them; the return separates
            // every name by ", ", e.g. "00002901" gives "CKF_HW, CKF_SIGN, CKF_ENCRYPT, CKF_VERIFY".
            if (flag.Length > 0)
            {
                flag += ",";
            }
            // Bits of this digit: 1 is CKF_ENCRYPT, 2 is CKF_DECRYPT, 4 is CKF_DIGEST and 8 is
            // CKF_SIGN. The other cases list the names whose bits add up to the digit, e.g. 'D' =
            // 8 + 4 + 1.
            cValue = c[5];
            switch (cValue)
            {
                case '1':
                    flag += " CKF_ENCRYPT";
                    break;
                case '2':
                    flag += " CKF_DECRYPT";
                    break;
                case '3':
                    flag += " CKF_ENCRYPT, CKF_DECRYPT";
                    break;
                case '4':
                    flag += " CKF_DIGEST";
                    break;
                case '5':
                    flag += " CKF_DIGEST, CKF_ENCRYPT";
                    break;
                case '6':
                    flag += " CKF_DIGEST, CKF_DECRYPT";
                    break;
                case '7':
                    flag += " CKF_DIGEST, CKF_ENCRYPT, CKF_DECRYPT";
                    break;
                case '8':
                    flag += " CKF_SIGN";
                    break;
                case '9':
                    flag += " CKF_SIGN, CKF_ENCRYPT";
                    break;
                case 'A':
                    flag += " CKF_SIGN, CKF_DECRYPT";
                    break;
                case 'B':
                    flag += " CKF_SIGN, CKF_ENCRYPT, CKF_DECRYPT";
                    break;
                case 'C':
                    flag += " CKF_SIGN, CKF_DIGEST";
                    break;
                case 'D':
                    flag += " CKF_SIGN, CKF_DIGEST, CKF_ENCRYPT";
                    break;
                case 'E':
                    flag += " CKF_SIGN, CKF_DIGEST, CKF_DECRYPT";
                    break;
                case 'F':
                    flag += " CKF_SIGN, CKF_DIGEST, CKF_ENCRYPT, CKF_DECRYPT";
                    break;
                case '0':
                    break;
            }

            // Bits of this digit: 1 is CKF_SIGN_RECOVER, 2 is CKF_VERIFY, 4 is CKF_VERIFY_RECOVER
            // and 8 is CKF_GENERATE, combined as above. The order of names inside a case follows
            // the case text, not the bit order.
            cValue = c[4];
            switch (cValue)
            {
                case '1':
                    flag += " CKF_SIGN_RECOVER";
                    break;
                case '2':
                    flag += " CKF_VERIFY";
                    break;
                case '3':
                    flag += " CKF_SIGN_RECOVER, CKF_VERIFY";
                    break;
                case '4':
                    flag += " CKF_VERIFY_RECOVER";
                    break;
                case '5':
                    flag += " CKF_VERIFY_RECOVER, CKF_SIGN_RECOVER";
                    break;
                case '6':
                    flag += " CKF_VERIFY_RECOVER, CKF_VERIFY";
                    break;
                case '7':
                    flag += " CKF_VERIFY_RECOVER, CKF_SIGN_RECOVER, CKF_VERIFY";
                    break;
                case '8':
                    flag += " CKF_GENERATE";
                    break;
                case '9':
                    flag += " CKF_GENERATE, CKF_SIGN_RECOVER";
                    break;
                case 'A':
                    flag += " CKF_GENERATE, CKF_VERIFY";
                    break;
                case 'B':
                    flag += " CKF_GENERATE, CKF_SIGN_RECOVER, CKF_VERIFY";
                    break;
                case 'C':
                    flag += " CKF_GENERATE, CKF_VERIFY_RECOVER";
                    break;
                case 'D':
                    flag += " CKF_GENERATE, CKF_VERIFY_RECOVER, CKF_SIGN_RECOVER";
                    break;
                case 'E':
                    flag += " CKF_GENERATE, CKF_VERIFY_RECOVER, CKF_VERIFY";
                    break;
                case 'F':
                    flag += " CKF_GENERATE, CKF_VERIFY_RECOVER, CKF_SIGN_RECOVER, CKF_VERIFY";
                    break;
                case '0':
                    break;
            }

            // Bits of this digit: 1 is CKF_GENERATE_KEY_PAIR, 2 is CKF_WRAP, 4 is CKF_UNWRAP and 8
            // is CKF_DERIVE, combined the same way.
            cValue = c[3];
            switch (cValue)
            {
                case '1':
                    flag += " CKF_GENERATE_KEY_PAIR";
                    break;
                case '2':
                    flag += " CKF_WRAP";
                    break;
                case '3':
                    flag += " CKF_GENERATE_KEY_PAIR, CKF_WRAP";
                    break;
                case '4':
                    flag += " CKF_UNWRAP";
                    break;
                case '5':
                    flag += " CKF_UNWRAP, CKF_GENERATE_KEY_PAIR";
                    break;
                case '6':
                    flag += " CKF_UNWRAP, CKF_WRAP";
                    break;
                case '7':
                    flag += " CKF_UNWRAP, CKF_GENERATE_KEY_PAIR, CKF_WRAP";
                    break;
                case '8':
                    flag += " CKF_DERIVE";
                    break;
                case '9':
                    flag += " CKF_DERIVE, CKF_GENERATE_KEY_PAIR";
                    break;
                case 'A':
                    flag += " CKF_DERIVE, CKF_WRAP";
                    break;
                case 'B':
                    flag += " CKF_DERIVE, CKF_GENERATE_KEY_PAIR, CKF_WRAP";
                    break;
                case 'C':
                    flag += " CKF_DERIVE, CKF_UNWRAP";
                    break;
                case 'D':
                    flag += " CKF_DERIVE, CKF_UNWRAP, CKF_GENERATE_KEY_PAIR";
                    break;
                case 'E':
                    flag += " CKF_DERIVE, CKF_UNWRAP, CKF_WRAP";
                    break;
                case 'F':
                    flag += " CKF_DERIVE, CKF_UNWRAP, CKF_GENERATE_KEY_PAIR, CKF_WRAP";
                    break;
                case '0':
                    break;
            }
            // The first character is the highest digit, and only '8' is named here.
            cValue = c[0];
            switch (cValue)
            {
                case '0':
                    break;
                case '8':
                    flag += " CKF_EXTENSION";
                    break;
            }
            // Splitting on both commas and spaces and dropping empty pieces removes the leading
            // space before the first name when position 7 was not '1', as well as any doubled
            // separators.
            return string.Join(", ", flag.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries));
        }
    }

}
