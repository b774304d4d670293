/*
 * Unit tests of Pseudonymizer's masking: one label per kind numbered from 01, a repeated value
 * reusing its label, and values left alone when a kind is switched off or does not match.
 */
using ObleRio.Anon;
using Xunit;

namespace ObleRio.SedAnonimlesdirici.Tests
{
    public class PseudonymizerTests
    {
        [Fact]
        public void EachKindGetsItsLabel()
        {
            var p = new Pseudonymizer();
            Assert.Equal("[AD_01], VÖEN [VOEN_01], IBAN [IBAN_01], kart [KART_01], tel. [TEL_01], [EPOCT_01], məbləğ [MEBLEG_01]",
                p.Mask("Aynur Həsənova, VÖEN 1234567890, IBAN AZ21NABZ00000000137010001944, kart 4111 1111 1111 1111, tel. +994 50 123 45 67, aynur@example.com, məbləğ 1 250,50 AZN"));
            Assert.Equal(7, p.Count);
            Assert.Equal("4111 1111 1111 1111", p.Map["[KART_01]"]);
        }

        [Fact]
        public void SameValueKeepsItsLabelAndAnotherGetsTheNextNumber()
        {
            var p = new Pseudonymizer();
            Assert.Equal("[EPOCT_01], [EPOCT_02], [EPOCT_01]", p.Mask("a@example.com, b@example.com, a@example.com"));
            Assert.Equal("[EPOCT_01]  →  a@example.com\r\n[EPOCT_02]  →  b@example.com\r\n", p.MapTable());
        }

        [Fact]
        public void ValuesThatStay()
        {
            var p = new Pseudonymizer();
            // This card number differs from the one masked above only in its last digit and must
            // stay unchanged, leaving the map empty.
            Assert.Equal("kart 4111 1111 1111 1112", p.Mask("kart 4111 1111 1111 1112"));   // Luhn yoxlamasından keçmir
            Assert.Equal("(əvəzləmə yoxdur)", p.MapTable());
            p.DoEmail = false;
            Assert.Equal("a@example.com, [TEL_01]", p.Mask("a@example.com, 050 123 45 67"));
            // Each masking replaces the earlier map, so after an empty text the table is empty
            // even though the previous call replaced a phone number.
            Assert.Equal("", p.Mask(""));
            Assert.Equal("(əvəzləmə yoxdur)", p.MapTable());
        }
    }
}
