import os, sys, re
root = '/work/wt/syteno/stubs/TradingPlatform.BusinessLayer'
def emit(spec):
    # spec: blocks separated by lines "=== Namespace Type | comment"
    cur = None
    for block in spec.split('\n=== ')[1:]:
        head, body = block.split('\n', 1)
        names, comment = head.split('|', 1)
        ns, typ = names.split()
        d = os.path.join(root, ns)
        os.makedirs(d, exist_ok=True)
        path = os.path.join(d, typ + '.cs')
        usings = []
        for u in ['System', 'System.Collections.Generic', 'System.Linq', 'System.Threading', 'System.Threading.Tasks', 'TradingPlatform.BusinessLayer', 'TradingPlatform.BusinessLayer.Integration', 'TradingPlatform.BusinessLayer.Utils']:
            if u == ns: continue
            usings.append(u)
        text = '// Stand-in for the trading platform\'s API: ' + comment.strip() + '\n'
        text += ''.join('using %s;\n' % u for u in usings if needs(u, body)) + '\n'
        text += 'namespace %s\n{\n' % ns
        text += ''.join(('    ' + l if l.strip() else '') + '\n' for l in body.rstrip('\n').split('\n'))
        text += '}\n'
        open(path, 'w').write(text)
def needs(u, body):
    keys = {
      'System': r'\b(DateTime|TimeSpan|Exception|Action|Func|Math|Guid|Version|EventHandler|Environment|Convert|Array|ArgumentException|StringComparison|Type|Lazy|IDisposable|Enum|Console|Obsolete|Attribute|AttributeUsage|EventArgs|Flags)\b|\bdouble\.|\bobject\b',
      'System.Collections.Generic': r'\b(List|IList|Dictionary|IEnumerable|HashSet|KeyValuePair|IReadOnlyList|IComparer)\b',
      'System.Linq': r'\.(Where|Select|FirstOrDefault|Any|ToList|ToArray|OrderBy|Concat|Count|First|Last|Skip|Take|Sum|Max|Min|OfType|Cast|SelectMany)\(',
      'System.Threading': r'\b(CancellationToken|Interlocked|Thread|Monitor|CancellationTokenSource|ManualResetEvent)\b|lock \(',
      'System.Threading.Tasks': r'\bTask\b',
      'TradingPlatform.BusinessLayer': r'.',
      'TradingPlatform.BusinessLayer.Integration': r'\b(Message\w*|Vendor|VendorMetaData)\b',
      'TradingPlatform.BusinessLayer.Utils': r'\b(IsNanOrDefault|GetValueOrDefault|GetItemByPath|GetItemByName)\b',
    }
    return re.search(keys[u], body) is not None
emit(open(sys.argv[1]).read())
