/*
 * Parses a server document response from JSON and checks that it builds a typed component tree.
 */
using Bank.Online.Documents;
using Bank.Online.Documents.Layouts;
using Bank.Online.Documents.Views;
using Enterprise;
using Xunit;

namespace Tests.Bank
{
    public class DocumentTests
    {
        [Fact]
        public void ServerDocumentReadsIntoItsComponentTree()
        {
            // Each "$type" value picks the component class: "stack" becomes a StackLayout and its
            // children become Label and Button.
            var response = Deserializer.JsonContract<DocumentResponse>(
                "{\"status_code\":\"200\",\"content\":{\"$type\":\"stack\",\"id\":\"root\",\"children\":["
                + "{\"$type\":\"label\",\"id\":\"greeting\",\"text\":{\"text\":\"Hello\"}},"
                + "{\"$type\":\"button\",\"id\":\"go\"}]}}");

            var stack = Assert.IsType<StackLayout>(response.Content);
            Assert.Equal("root", stack.Id);
            var label = Assert.IsType<Label>(stack.Children[0]);
            Assert.Equal("Hello", label.Text.Text);
            Assert.IsType<Button>(stack.Children[1]);
        }
    }
}
