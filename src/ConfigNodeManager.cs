/*
 * Registers configuration nodes and looks them up by ID. The New methods build a node, point its
 * Manager back at this object and add it to the list, so lookups find only nodes created through
 * them. Groups of IDs registered with SetOptionais act as mutually exclusive options, which
 * SetOptional enforces by unchecking the other members.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Garlavel
{
    /// <summary>
    /// Classe que gerencia todos os ConfigNode usados na aplicação.
    /// </summary>
    public class ConfigNodeManager
    {
        private List<ConfigNode> nodes = new List<ConfigNode>();
        private List<int[]> listaOpcionais = new List<int[]>();

        public ConfigNodeMenu NewMenu(string text)
        {
            ConfigNodeMenu node = new ConfigNodeMenu(text);
            node.Manager = this;
            nodes.Add(node);
            return node;
        }

        public ConfigNodeCheck NewCheck(string text, int id)
        {
            ConfigNodeCheck node = new ConfigNodeCheck(text, id);
            node.Manager = this;
            nodes.Add(node);
            return node;
        }

        public ConfigNodePainel NewPainel(string text, int id)
        {
            ConfigNodePainel node = new ConfigNodePainel(text, id);
            node.Manager = this;
            nodes.Add(node);
            return node;
        }

        public void SetChecked(int config, bool checkedValue)
        {
            // Only check nodes match; when several share an ID the first one registered wins, and
            // an unknown ID does nothing.
            ConfigNodeCheck node = nodes.Where(item => item.ID == config && item is ConfigNodeCheck).FirstOrDefault() as ConfigNodeCheck;
            if (node != null)
            {
                node.SetChecked(checkedValue);
            }
        }

        public bool GetChecked(int config)
        {
            ConfigNodeCheck node = nodes.Where(item => item.ID == config && item is ConfigNodeCheck).FirstOrDefault() as ConfigNodeCheck;
            // An ID with no check node reads as unchecked.
            return node != null && node.Checked;
        }

        public ConfigNodePainel GetPainelNode(int config)
        {
            return nodes.Where(item => item.ID == config && item is ConfigNodePainel).FirstOrDefault() as ConfigNodePainel;
        }

        public ConfigNodeCheck GetCheckedNode(int config)
        {
            return nodes.Where(item => item.ID == config && item is ConfigNodeCheck).FirstOrDefault() as ConfigNodeCheck;
        }

        public ConfigNode GetNode(int config)
        {
            // Matches any node type, so when a check and a panel share an ID, whichever was added
            // first is returned.
            return nodes.Where(item => item.ID == config).FirstOrDefault();
        }

        public void SetOptionais(int[] ids)
        {
            // Each call adds a separate group; an ID may belong to more than one.
            listaOpcionais.Add(ids);
        }

        public void SetOptional(int id)
        {
            foreach (var linha in listaOpcionais)
            {
                // With the group {1,2,3}, SetOptional(2) unchecks 1 and 3 and leaves 2 as it is;
                // every group containing the id is processed.
                if (linha.Contains(id))
                {
                    foreach (var item in linha)
                    {
                        if (id != item)
                        {
                            SetChecked(item, false);
                        }
                    }
                }
            }
        }

        public void Update()
        {
            // Calls the parameterless SetChecked on every check node, in registration order.
            foreach (var item in nodes)
            {
                if (item is ConfigNodeCheck)
                {
                    ((ConfigNodeCheck)item).SetChecked();
                }
            }
        }

    }

}
