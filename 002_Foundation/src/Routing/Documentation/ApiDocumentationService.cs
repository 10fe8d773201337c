using System;
using System.Collections.Generic;
using System.Linq;
using Foundation.Configuration;
using Foundation.Serialization;
using Foundation.ServiceModel;
using Foundation.Serialization.Documentation;
using Foundation.Documentation;

namespace Foundation.Routing.Documentation
{
    /// <summary>
    /// An environmental service that contains details about
    /// the locally available API.
    /// </summary>
    [Api("api/documentation")]
    public class ApiDocumentationService : MessageDocumentationService,
        IApiDocumentationService
    {
        /// <summary>
        /// Instantiate a new API documentation service.
        /// </summary>
        /// <param name="environment">The route environment in which the API is operting.</param>
        public ApiDocumentationService(IRouteEnvironment environment)
            : base(environment.Packages, environment.Serialization, environment.Documentation)
        {
            Environment = environment;
        }

        /// <summary>
        /// Gets the routing environment in which the service is operating.
        /// </summary>
        public IRouteEnvironment Environment
        {
            get;
            protected set;
        }

        /// <summary>
        /// List all available services.
        /// </summary>
        /// <returns>Returns a collection of service documentation instances.</returns>
        [ApiRead("services")]
        public virtual IServiceDocumentationCollection ListServices()
        {
            // ListControllers may return a lazy sequence, so the list's capacity is preset only
            // when the result exposes a count; otherwise the list grows as it is filled.
            IEnumerable<IRouteController> controllers = Environment.Routes.ListControllers();
            ICollection<IRouteController> coll = controllers as ICollection<IRouteController>;
            ServiceDocumentationCollection list;
            if (coll != null)
                list = new ServiceDocumentationCollection(coll.Count);
            else
                list = new ServiceDocumentationCollection();

            // The listing holds service headers only. Operations are attached only by GetService,
            // so Operations stays null here.
            foreach (IRouteController controller in controllers)
            {
                ServiceDocumentation service = BuildDocumentation(controller);
                list.Add(service);
            }

            return list;
        }

        /// <summary>
        /// Get the documentation regarding a given service.
        /// </summary>
        /// <param name="uri"></param>
        /// <returns></returns>
        [ApiRead("service")]
        public virtual IServiceDocumentation GetService(string uri)
        {
            // A blank uri returns a not-found anomaly instead of throwing, the same result as an
            // unknown service.
            if (String.IsNullOrWhiteSpace(uri))
                return Responses.NotFound<ServiceDocumentationAnomaly>();
            // Trimming lets a uri with surrounding whitespace still match a controller name.
            uri = uri.Trim();

            IRouteController behvs = null;
            foreach(IRouteController controller in Environment.Routes.ListControllers())
            {
                // Services are matched by the controller type's full name, ignoring case, and the
                // first match wins.
                if (String.Equals(uri, controller.Controller.FullName, StringComparison.OrdinalIgnoreCase))
                {
                    behvs = controller;
                    break;
                }
            }

            if (behvs != null)
            {
                ServiceDocumentation doc = BuildDocumentation(behvs);
                // Operations are built only for a single-service lookup, which keeps the full
                // listing small.
                AppendOperations(doc, behvs);
                return doc;
            }

            return Responses.NotFound<ServiceDocumentationAnomaly>();
        }

        #region BuildDocumentation

        /// <summary>
        /// Build service documentation from a route controller.
        /// </summary>
        /// <param name="controller"></param>
        /// <returns></returns>
        protected virtual ServiceDocumentation BuildDocumentation(IRouteController controller)
        {
            IApiPathCollection paths = BuildHostCollection(controller.Hosts);
            // The documentation source is optional, so sections can be null when the environment
            // has no documentation provider.
            IDocumentSectionCollection sections = Environment.Documentation?.GetDocumentation(controller.Controller);
            
            string title, description;
            // ReviewSections pulls the title and description out of the sections and returns the
            // sections that remain.
            sections = ReviewSections(sections, out title, out description);

            // A blank documented title falls back to the controller name. An empty remaining
            // section collection is published as null rather than as an empty list.
            return new ServiceDocumentation()
            {
                Id = controller.Id,
                Title = !String.IsNullOrWhiteSpace(title) ? title : controller.Name,
                Description = description,
                Paths = paths,
                IsProxy = controller.IsProxy,
                Documentation = sections.Count > 0 ? sections : null
            };
        }

        /// <summary>
        /// Build operation documentation from a route behavior.
        /// </summary>
        /// <param name="behavior"></param>
        /// <returns></returns>
        protected virtual OperationDocumentation BuildDocumentation(IRouteBehavior behavior)
        {
            IApiPathCollection paths = BuildPathCollection(behavior.Hosts);
            IDocumentSectionCollection sections = Environment.Documentation?.GetDocumentation(behavior.Method);
            
            List<ArgumentDocumentation> arguments = GenerateArguments(behavior.Parameters) ?? new List<ArgumentDocumentation>();
            string title, description;
            // The parameter-aware pass runs only when there is documentation and at least one
            // argument; otherwise the sections get the plain review.
            if (sections != null && arguments.Count > 0)
                sections = AssignArgumentDocuments(arguments, sections, out title, out description);
            else
                sections = ReviewSections(sections, out title, out description);

            // The response definition uses the mapped return type when one exists and falls back
            // to the method's declared return type.
            return new OperationDocumentation()
            {
                Id = behavior.Id,
                Title = !String.IsNullOrWhiteSpace(title) ? title : behavior.Name,
                Description = description,
                Paths = paths,
                IsProxy = behavior.IsProxy,
                ResponseDefinition = GetDefinitionReference(behavior.ReturnTypeMap?.Type ?? behavior.Method.ReturnType),
                Arguments = new ArgumentDocumentationCollection(arguments),
                Documentation = sections.Count > 0 ? sections : null
            };
        }

        /// <summary>
        /// Build argument documentation from route parameters.
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        protected virtual ArgumentDocumentation BuildDocumentation(IRouteParameter parameter)
        {
            return new ArgumentDocumentation()
            {
                Name = parameter.Name,
                Definition = GetDefinitionReference(parameter.ParameterInfo.ParameterType),
                Required = parameter.Required
            };
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Build a list containing argument documentation collected from
        /// a collection of route parameters.
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        List<ArgumentDocumentation> GenerateArguments(IRouteParameterCollection parameters)
        {
            if (parameters == null)
                return null;

            // Arguments keep the order of the route parameters.
            List<ArgumentDocumentation> args = new List<ArgumentDocumentation>(parameters.Count);
            foreach(IRouteParameter param in parameters)
            {
                ArgumentDocumentation doc = BuildDocumentation(param);
                args.Add(doc);
            }

            return args;
        }
        
        /// <summary>
        /// Re-assign the documentation of each argument as found in the
        /// specified document collection.  Summary information will be
        /// returned from the collection.
        /// </summary>
        /// <param name="args"></param>
        /// <param name="docs"></param>
        /// <param name="title"></param>
        /// <param name="description"></param>
        /// <returns></returns>
        IDocumentSectionCollection AssignArgumentDocuments(List<ArgumentDocumentation> args, IDocumentSectionCollection docs, out string title, out string description)
        {
            // The returned collection holds only the sections that were not consumed as the
            // summary or as parameter documentation.
            DocumentSectionCollection sections = new DocumentSectionCollection();
            title = null;
            description = null;

            foreach(IDocumentSection section in docs)
            {
                // Section types are compared ignoring case, so "Summary" and "PARAM" are
                // recognised too.
                if(String.Equals(section.Type, "summary", StringComparison.OrdinalIgnoreCase))
                {
                    // The title comes from the summary's "title" attribute, not from its text.
                    title = section.Attributes?.Get("title")?.ToString();

                    // if there are child sections then move them to "Notes"
                    if (section.Sections == null || section.Sections.Count == 0)
                        description = section.Text;
                    else
                        sections.Add(section);
                    // A summary with child sections is kept whole so its children are not lost. In
                    // that case description stays null.
                    continue;
                }
                else if(String.Equals(section.Type, "param", StringComparison.OrdinalIgnoreCase))
                {
                    // locate the parameter documentation
                    if (section.Attributes == null || section.Attributes.Count == 0)
                        continue;

                    // The "name" attribute picks the target argument. All other attributes are
                    // copied onto that argument.
                    string name = null;
                    DocumentAttributeCollection atts = new DocumentAttributeCollection();
                    foreach(KeyValuePair<string, object> att in section.Attributes)
                    {
                        if(String.Equals(att.Key, "name", StringComparison.OrdinalIgnoreCase))
                            name = att.Value?.ToString();
                        else
                            atts.Set(att.Key, att.Value);
                    }
                    // A param section without a usable name is dropped.
                    if (String.IsNullOrWhiteSpace(name))
                        continue;

                    foreach(ArgumentDocumentation arg in args)
                    {
                        // Argument names are compared case-sensitively, unlike section types. Only
                        // the first matching argument is updated, and a param section that matches
                        // no argument is dropped.
                        if(String.Equals(arg.Name, name))
                        {
                            arg.Description = section.Text;
                            arg.Sections = section.Sections;
                            arg.Attributes = atts.Count > 0 ? atts : null;
                            break;
                        }
                    }
                    continue;
                }

                // Sections of any other type pass through in their original order.
                sections.Add(section);
            }
            return sections;
        }

        /// <summary>
        /// Append operation instances to a service from a controller.
        /// </summary>
        /// <param name="service"></param>
        /// <param name="controller"></param>
        void AppendOperations(ServiceDocumentation service, IRouteController controller)
        {
            // Without behaviors, the service's Operations property is left unset.
            if (controller.Behaviors == null)
                return;

            var col = new OperationDocumentationCollection(controller.Behaviors.Count);
            service.Operations = col;
            foreach (IRouteBehavior behavior in controller.Behaviors)
            {
                OperationDocumentation operation = BuildDocumentation(behavior);
                col.Add(operation);
            }
        }
        
        /// <summary>
        /// Build a collection of api path instances from a collection of host uris.
        /// </summary>
        /// <param name="uris">The collection to build from.</param>
        /// <returns></returns>
        protected virtual IApiPathCollection BuildHostCollection(IRouteUriCollection uris)
        {
            // A null host collection gives null Paths rather than an empty list.
            if (uris == null)
                return null;

            ApiPathCollection paths = new ApiPathCollection(uris.Count);
            foreach(IRouteUri uri in uris)
            {
                ApiPath path = new ApiPath()
                {
                    Scheme = uri.Scheme,
                    Host = uri.Host,
                    Port = uri.Port,
                    Path = uri.Path
                };
                paths.Add(path);
            }
            return paths;
        }

        /// <summary>
        /// Build a collection of api path instances from a collection of behavior uris.
        /// </summary>
        /// <param name="uris">The collection to build from.</param>
        /// <returns></returns>
        protected virtual IApiPathCollection BuildPathCollection(IRouteBehaviorUriCollection uris)
        {
            if (uris == null)
                return null;

            ApiPathCollection paths = new ApiPathCollection(uris.Count);
            foreach (IRouteBehaviorUri uri in uris)
            {
                // Operation paths carry the HTTP verb; service host paths built above never set
                // it.
                ApiPath path = new ApiPath()
                {
                    Scheme = uri.Scheme,
                    Host = uri.Host,
                    Port = uri.Port,
                    Path = uri.Path,
                    Verb = uri.Verb
                };
                paths.Add(path);
            }
            return paths;
        }
        #endregion
    }
}
