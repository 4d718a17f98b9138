/*
 * Text node tree: nodes evaluate into a StringBuilder for a language and arguments, and containers
 * add child nodes.
 */
using System.Text;
using OffworldInterfaces;


interface TextNode {
    string Evaluate();
    void Evaluate(StringBuilder output, OffworldInterfaces.LanguageType language, ITextVariable[] arguments);
}
interface TextNodeContainer : TextNode {
    void Add(TextNode node);
}
