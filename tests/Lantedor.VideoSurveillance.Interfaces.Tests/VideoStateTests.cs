/*
 * Checks the extension methods that classify video conversion and export states. Partial success
 * counts as success, Cancelled and Undefined conversions count as neither outcome, and a value
 * with no named member counts as a failure. An undefined export is an error, but missing files are
 * not. The last test checks the export-completion copy constructor.
 */
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.VideoSurveillance.Interfaces.Services;
using Xunit;

namespace Lantedor.VideoSurveillance.Interfaces.Tests
{
    public class VideoStateTests
    {
        [Fact]
        public void ConversionOutcomeIsReadFromTheState()
        {
            Assert.True(VideoConversionState.PartiallySuccessful.IsSuccessOrPartialSuccess());
            Assert.False(VideoConversionState.PartiallySuccessful.IsFailure());
            Assert.True(VideoConversionState.InvalidCodec.IsFailure());
        }

        [Theory]
        [InlineData(VideoConversionState.Cancelled)]
        [InlineData(VideoConversionState.Undefined)]
        public void CancelledAndUndefinedConversionsAreNeitherFailureNorSuccess(VideoConversionState state)
        {
            Assert.False(state.IsFailure());
            Assert.False(state.IsSuccessOrPartialSuccess());
        }

        [Fact]
        public void AConversionStateNobodyKnowsCountsAsFailure()
        {
            // Made by casting an integer instead of naming a member, so it goes down whatever path
            // the classifiers take for values they do not list.
            var unknown = (VideoConversionState)99;

            Assert.True(unknown.IsFailure());
            Assert.False(unknown.IsSuccessOrPartialSuccess());
        }

        [Fact]
        public void AnUndefinedExportIsAnErrorButMissingFilesAreNot()
        {
            Assert.True(VideoExportState.Undefined.IsAnError());
            Assert.False(VideoExportState.MissingFiles.IsAnError());
        }

        [Fact]
        public void ACopyOfAnExportCompletionKeepsItsContext()
        {
            // The last argument becomes SequenceContext, as the assertion below shows.
            var completed = new VideoExportCompletedEventArgs(null, "export.g64", VideoExportState.Successful, string.Empty, "incident 7");

            Assert.Equal("incident 7", new VideoExportCompletedEventArgs(completed).SequenceContext);
        }
    }
}
