/*
 * Pairs a parameter name with its label and answer. It has no JSON names, so Newtonsoft uses the
 * property names as written.
 */
using Newtonsoft.Json;

namespace Selnoren.Apps.Domain.API
{
    public class SessionQuestion
    {
        public EParameterName Name { get; set; }
        public string QuestionLabel { get; set; }
        public string Value { get; set; }
    }
}
