/*
 * Loads the Japanese and then the English translation files through Trns and checks that keys
 * resolve to the file's text, including formatted texts and AudConvConfig.TrnsEval. Dispose
 * switches back to English afterwards.
 */
using System;
using AlbeTix.AudioConv;
using AlbeTix.Misc;
using Xunit;

namespace YakitoriAudioConverter.Tests
{
    /// <summary>
    /// The shipped translation files, read through Trns as the language menu does.
    /// </summary>
    public class TranslationFileTests : IDisposable
    {
        public void Dispose()
        {
            // Trns keeps the loaded file in a static field, so without this reset later tests
            // would read Japanese texts.
            Trns.Initialize("English");
        }

        [Fact]
        public void ShippedLanguagesTranslate()
        {
            var languages = Trns.GetLanguageList();
            Assert.Contains("English", languages);
            Assert.Contains("Japanese", languages);

            Trns.Initialize("Japanese");
            Assert.Equal("ファイル(&F)", Trns.Get("$MainMenu.File,&File"));
            Assert.Equal("ファイルが見つかりません。\r\nファイル: x", Trns.GetFormat("$AlbeTix.AudConvFileNotFoundException.Msg2,File not found.\r\nFile: {0}", "x"));
            Assert.Equal("XWM → FUZ", AudConvConfig.TrnsEval("XWM -> FUZ"));
            Assert.Equal("ビットレート", AudConvConfig.TrnsEval("Bitrate"));

            // The stored default language name selects the English file.
            Trns.Initialize("English");
            // The default after the comma is empty, so "OK" can only come from the English file.
            Assert.Equal("OK", Trns.Get("$AboutForm.OK,"));
            Assert.Equal("&File", Trns.Get("$MainMenu.File,&File"));
        }
    }
}
